/*
 * Holds one Omron tag as a CSLA business object for an import list. IsSelected, Name, DataType and
 * StringLength are registered properties that are read and written through GetProperty and
 * SetProperty, so CSLA tracks their changes. ArrayDims, SubVariableTags and Comment are plain
 * auto-properties outside that tracking.
 */
using FenviDor.HMIWizard;
using Csla;
using FenviDor.HMIWizard.Configurations.VariableTag;
using System.Collections.Generic;

namespace FenviDor.Hmi.DeviceTag.OmronTagImport.OmronTagHelper
{
    public class OmronTagInfo : BusinessBase<OmronTagInfo>
    {
        /// <summary>
        /// 变量标签是否选中
        /// </summary>
        public static readonly PropertyInfo<bool> IsSelectedProperty =
            RegisterProperty<bool>(c => c.IsSelected);

        /// <summary>
        /// A selection checkbox in an import list binds to this flag, and setting it goes through
        /// CSLA's change tracking like any other registered property.
        /// </summary>
        public bool IsSelected
        {
            get { return GetProperty(IsSelectedProperty); }
            set { SetProperty(IsSelectedProperty, value); }
        }

        public static readonly PropertyInfo<string> NameProperty =
            RegisterProperty<string>(c => c.Name);
        /// <summary>
        /// Registered with CSLA like DataType, so a new name marks the object as changed.
        /// </summary>
        public string Name
        {
            get { return GetProperty(NameProperty); }
            set { SetProperty(NameProperty, value); }
        }

        public static readonly PropertyInfo<string> DataTypeProperty =
            RegisterProperty<string>(c => c.DataType);
        public string DataType
        {
            get { return GetProperty(DataTypeProperty); }
            set { SetProperty(DataTypeProperty, value); }
        }

        public static readonly PropertyInfo<int?> StringLengthProperty =
            RegisterProperty<int?>(c => c.StringLength);
        /// <summary>
        /// The registered type is int?, matching the public property. A null assignment goes
        /// through SetProperty with the int? registration.
        /// </summary>
        public int? StringLength
        {
            get { return GetProperty(StringLengthProperty); }
            set { SetProperty(StringLengthProperty, value); }
        }

        //数组维度
        public List<ArrayDimInfo> ArrayDims { get; set; }

        /// <summary>
        /// 子变量集合
        /// </summary>
        public List<VariableTagNode> SubVariableTags { get; set; }
        /// <summary>
        /// 变量注释
        /// </summary>
        public string Comment { get; set; }
    }
}
