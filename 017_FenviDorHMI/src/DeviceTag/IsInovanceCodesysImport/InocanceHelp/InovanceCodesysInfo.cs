/*
 * Row model for the Inovance import list. InovanceCodesysImportViewModel.Browse fills one row per
 * parsed tag, ListBoxDeviceClick and DeviceTagsAll read and set IsSelected, and Import copies the
 * selected rows back into VariableTagNode objects. IsSelected, Name, DataType and StringLength are
 * CSLA managed properties, so setting them raises change notification.
 */
using FenviDor.HMIWizard;
using FenviDor.HMIWizard.Configurations.VariableTag;
using Csla;
using System.Collections.Generic;

namespace FenviDor.Hmi.DeviceTag.IsInovanceCodesysImport.InocanceHelp
{
    public class InovanceCodesysInfo : BusinessBase<InovanceCodesysInfo>
    {
        public static readonly PropertyInfo<bool> IsSelectedProperty = RegisterProperty<bool>(c => c.IsSelected);

        public bool IsSelected
        {
            get { return GetProperty(IsSelectedProperty); }
            set { SetProperty(IsSelectedProperty, value); }
        }

        public static readonly PropertyInfo<string> NameProperty = RegisterProperty<string>(c => c.Name);

        public string Name
        {
            get { return GetProperty(NameProperty); }
            set { SetProperty(NameProperty, value); }
        }

        public static readonly PropertyInfo<string> DataTypeProperty = RegisterProperty<string>(c => c.DataType);

        public string DataType
        {
            get { return GetProperty(DataTypeProperty); }
            set { SetProperty(DataTypeProperty, value); }
        }

        public static readonly PropertyInfo<int?> StringLengthProperty = RegisterProperty<int?>(c => c.StringLength);

        /// <summary>
        /// The managed property is registered as int?, matching this accessor, so a null set is
        /// read back as null.
        /// </summary>
        public int? StringLength
        {
            get { return GetProperty(StringLengthProperty); }
            set { SetProperty(StringLengthProperty, value); }
        }

        /// <summary>
        /// Browse assigns the parsed node's own lists here rather than copies, so the row and the
        /// source node share ArrayDims and SubVariableTags, and a change made through either is
        /// seen by both.
        /// </summary>
        public List<ArrayDimInfo> ArrayDims { get; set; }

        /// <summary>
        /// 子变量标签
        /// </summary>
        public List<VariableTagNode> SubVariableTags { get; set; }
        public string Comment { get; set; }
    }
}
