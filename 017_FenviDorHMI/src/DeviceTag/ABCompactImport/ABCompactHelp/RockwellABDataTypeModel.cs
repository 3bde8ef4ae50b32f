/*
 * Plain in-memory models for Allen-Bradley data types, their members, tags and tag aliases. They
 * are built through constructors with mutable properties and hold no parsing or lookup logic. Data
 * type names and dimensions stay strings, as they are in the serialized RSLogix models.
 */
using System;
using System.Collections.Generic;

namespace FenviDor.Hmi.DeviceTag.ABCompactImport.ABCompactHelp
{
    public class RockwellABDataTypeModel
    {
        #region Constructors

        
        public RockwellABDataTypeModel(String name)
        {
            Name = name;
            // Members starts as an empty list, so callers can add to it at once without a null
            // check.
            Members = new List<RockwellABDataTypeMemberModel>();
        }
        #endregion

        #region Properties
        public String Name { get; set; }
        public List<RockwellABDataTypeMemberModel> Members { get; set; }
        /// <summary>
        /// Stays false unless a caller sets it.
        /// </summary>
        public bool IsStringFamily { get; set; }
        #endregion
    }

    public class RockwellABDataTypeMemberModel
    {
        #region Constructors
        public RockwellABDataTypeMemberModel(String name, String dataType)
        {
            Name = name;
            DataType = dataType;
        }

        /// <summary>
        /// Chains to the two-argument constructor, which on its own leaves Dimensions null.
        /// </summary>
        public RockwellABDataTypeMemberModel(String name, String dataType, String dimensions)
            : this(name, dataType)
        {
            Dimensions = dimensions;
        }
        #endregion

        #region Properties
        public String Name { get; set; }
        public String DataType { get; set; }
        public String Dimensions { get; set; }
        /// <summary>
        /// Defaults to false; no constructor sets it.
        /// </summary>
        public Boolean IsDatd { get; set; }
        #endregion
    }

    public class RockwellABTagModel
    {
        #region Constructors
        /// <summary>
        /// The only constructor takes all three values and stores them as given, nulls included.
        /// </summary>
        public RockwellABTagModel(String name,String dataType,String dimensions)
        {
            Name = name;
            DataType = dataType;
            Dimensions = dimensions;
        }
        #endregion

        #region Properties
        public String Name { get; set; }
        public String DataType { get; set; }
        public String Dimensions { get; set; }
        #endregion
    }

    public class RockwellABTagAlias
    {
        #region Constructors
        public RockwellABTagAlias(string name, string aliasFor)
        {
            Name = name;
            AliasFor = aliasFor;
        }

        #endregion

        #region Properties
        public string Name { get; set; }
        public string AliasFor { get; set; }
        #endregion
    }
}
