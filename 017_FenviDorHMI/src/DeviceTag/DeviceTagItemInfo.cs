/*
 * One tag address of a device, with a name, a data type string and a station number, loaded from
 * DeviceTagItemData. CSLA rules check that Name is present and unique within its parent list, and
 * that Type is not empty. A Type containing a dot must also equal a Category.DataType.Member path
 * from the owning device's tree. The rules climb Parent links, so the item must sit in a
 * DeviceTagItemInfoList owned by a DeviceTagInfo before they run. CheckPropertyRule lets callers
 * rerun the rules for a single property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Models.DeviceTag;
using FenviDor.Model;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.DeviceTag
{
    public class DeviceTagItemInfo : DataModelBase<DeviceTagItemInfo, DeviceTagItemData>, IDeviceTagItemData
    {
        #region Members

        #region Name
        /// <summary>
        /// 标签地址名称
        /// </summary>
        public static readonly PropertyInfo<string> NameProperty = RegisterProperty<string> ( c => c.Name );
        public string Name
        {
            get
            {
                return GetProperty ( NameProperty );
            }
            set
            {
                SetProperty ( NameProperty, value );
            }
        }
        #endregion

        #region Type
        /// <summary>
        /// 数据类型
        /// </summary>
        public static readonly PropertyInfo<string> TypeProperty = RegisterProperty<string> ( c => c.Type );
        public string Type
        {
            get
            {
                return GetProperty ( TypeProperty );
            }
            set
            {
                SetProperty ( TypeProperty, value );
            }
        }
        #endregion

        #region StationNo
        /// <summary>
        /// 通讯子站号
        /// </summary>
        public static readonly PropertyInfo<int> StationNoProperty = RegisterProperty<int> ( c => c.StationNo );
        public int StationNo
        {
            get
            {
                return GetProperty ( StationNoProperty );
            }
            set
            {
                SetProperty ( StationNoProperty, value );
            }
        }
        #endregion

        #endregion

        #region Load Data
        [Torvoto.Annotations.NotNull]
        public DeviceTagItemInfo Load ( [Torvoto.Annotations.NotNull] DeviceTagItemData data )
        {
            if ( data == null )
                throw new ArgumentNullException ( "data" );

            // Keeps a reference to the source data.
            Data = data;

            // Fields are copied inside BypassPropertyChecks, so loading does not go through the
            // property checks that normal setting does.
            using ( BypassPropertyChecks )
            {
                Name = data.Name;
                Type = data.Type;
                StationNo = data.StationNo;
            }

            return this;
        }
        #endregion

        #region Validation
        protected override void AddBusinessRules ()
        {
            base.AddBusinessRules ();
            // Name gets three checks: the Required rule, the uniqueness rule and, on Type, the
            // path rule below.
            BusinessRules.AddRule ( new Required ( NameProperty, StringParser.Parse ( "${res:FenviDor.Hmi.DeviceTag.CheckNullName}" ) ) );
            BusinessRules.AddRule ( new NameValidRule () );
            BusinessRules.AddRule ( new TypeValidRule () );
        }

        private class NameValidRule : PropertyRule
        {
            public NameValidRule () : base ( NameProperty )
            {
            }

            protected override void Execute ( RuleContext context )
            {
                var newDeviceTag = (DeviceTagItemInfo)context.Target;
                // The item itself is in its parent list, so the count is 1 when its name is
                // unique. With two items both named "A", the count is 2 and each of them gets the
                // error.
                var repeatTag = (((DeviceTagItemInfoList)newDeviceTag.Parent).Where ( t => t.Name.Equals ( newDeviceTag.Name ) ).Count () > 1);

                if ( repeatTag )
                {
                    context.AddErrorResult ( StringParser.Parse ( "${res:FenviDor.Hmi.DeviceTag.CheckSameName}" ) );
                }
            }
        }


        private class TypeValidRule : PropertyRule
        {
            public TypeValidRule () : base ( TypeProperty )
            {
            }

            protected override void Execute ( RuleContext context )
            {
                var newDeviceTag = (DeviceTagItemInfo)context.Target;
                // The item's parent must be a DeviceTagItemInfoList whose parent is a
                // DeviceTagInfo, otherwise the casts throw.
                var deviceTagInfo = (DeviceTagInfo)((DeviceTagItemInfoList)newDeviceTag.Parent).Parent;
                // A null or empty Type always fails and skips the path check.
                if(string.IsNullOrEmpty(newDeviceTag.Type))
                {
                    context.AddErrorResult ( StringParser.Parse ( "${res:DeviceTag_DataTypeNotExists}" ) );
                    return;
                }
                var typeName = newDeviceTag.Type.Contains(".");
                var currentTreeNode =GetCurrentDataTypes ( deviceTagInfo.Children.ToList () );
                // True when no known path equals Type. A Type without a dot, such as "INT", passes
                // whatever this value is.
                var containsTypeName = currentTreeNode.All ( t => !t.Equals ( newDeviceTag.Type ) );
                // Example: category "Cat", type "Axis" and member "Pos" give the path
                // "Cat.Axis.Pos", which passes. "Cat.Axis" contains a dot but matches no
                // three-part path, so it fails.
                if(typeName && containsTypeName )
                {
                    context.AddErrorResult ( StringParser.Parse ( "${res:DeviceTag_DataTypeNotExists}" ) );
                }
            }

            /// <summary>
            /// Flattens the tree into one "Category.DataType.Member" string per member. Data types
            /// without members add nothing.
            /// </summary>
            private List<string> GetCurrentDataTypes ( List<DataTypeCategoryInfo> dataTypeCategorys )
            {
                var dataTypes = new List<string> ();
                foreach ( var dataTypeCategory in dataTypeCategorys )
                {
                    foreach ( var dataType in dataTypeCategory.DataTypes )
                    {
                        foreach ( var member in dataType.Members )
                        {
                            dataTypes.Add ( dataTypeCategory.Name + "." + dataType.Name + "." + member.Name );
                        }
                    }
                }
                return dataTypes;
            }
        }


        #endregion

        #region Refreash
        /// <summary>
        /// Reruns the CSLA rules for the given property by reporting it as changed, for example
        /// when the data it is checked against has changed elsewhere.
        /// </summary>
        public void CheckPropertyRule ( IPropertyInfo propertyInfo )
        {
            PropertyHasChanged ( propertyInfo );
        }
        #endregion
    }
}
