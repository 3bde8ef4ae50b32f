/*
 * Row model for a KEYENCE tag list, carrying a selection flag, name, type, optional string length,
 * array bounds, member tags and a comment. The first four are CSLA managed properties whose
 * setters go through SetProperty and raise change notification. ArrayDims, SubVariableTags and
 * Comment are plain auto-properties that raise none.
 */
using FenviDor.HMIWizard;
using FenviDor.HMIWizard.Configurations.VariableTag;
using Csla;
using System.Collections.Generic;

namespace FenviDor.Hmi.DeviceTag.KEYENCEImport.KEYENCETagHelper
{
    public class KEYENCETagInfo : BusinessBase<KEYENCETagInfo>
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
        /// Stores the list that is assigned rather than a copy, so the list can be shared with the
        /// node it came from.
        /// </summary>
        public List<ArrayDimInfo> ArrayDims { get; set; }

        /// <summary>
        /// 子变量标签
        /// </summary>
        public List<VariableTagNode> SubVariableTags { get; set; }
        public string Comment { get; set; }
    }
}
