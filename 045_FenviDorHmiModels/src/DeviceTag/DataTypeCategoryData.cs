/*
 * Holds a named category of data types as a CSLA business object with a child DataTypeDataList. It
 * is built either empty or from a DataTypeCategoryDataDto. SaveTo turns it back into a DTO and
 * converts the child list with the list's own SaveTo.
 */
using System;
using System.Collections.Generic;
using Csla;
using Torvoto.Annotations;
using FenviDor.DeviceTag;
using FenviDor.Hmi.Models.Common;

namespace FenviDor.Hmi.Models.DeviceTag
{
    [Serializable]
    public class DataTypeCategoryData : ReversableBusinessBase<DataTypeCategoryData>
    {
        public static readonly PropertyInfo<string> NameProperty = RegisterProperty<string>(c => c.Name);

        public static readonly PropertyInfo<DataTypeDataList> DataTypesProperty =
            RegisterProperty<DataTypeDataList>(c => c.DataTypes, RelationshipTypes.Child);

        public DataTypeCategoryData()
        {
            // BypassPropertyChecks lets the constructor set DataTypes without running business
            // rules or authorization on the new object.
            using (BypassPropertyChecks)
            {
                DataTypes = new DataTypeDataList(new List<DataTypeDataDto>());
            }
        }

        public DataTypeCategoryData([NotNull] DataTypeCategoryDataDto dto)
        {
            if (dto == null) throw new ArgumentNullException("dto");

            using (BypassPropertyChecks)
            {
                Name = dto.Name;
                DataTypes = new DataTypeDataList(dto.DataTypes);
            }
        }

        public string Name
        {
            get { return GetProperty(NameProperty); }
            // LoadProperty stores the value without running rules or marking the object dirty,
            // unlike the SetProperty used by DataTypes.
            set { LoadProperty(NameProperty, value); }
        }

        public DataTypeDataList DataTypes
        {
            get { return GetProperty(DataTypesProperty); }
            set { SetProperty(DataTypesProperty, value); }
        }

        [NotNull]
        public DataTypeCategoryDataDto SaveTo()
        {
            return new DataTypeCategoryDataDto
                       {
                           Name = Name,
                           DataTypes = DataTypes.SaveTo()
                       };
        }
    }
}
