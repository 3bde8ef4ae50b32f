/*
 * Holds one top-level tag built by INVTCompactVarConverter. IsSelected, Name, DataType and
 * StringLength are CSLA managed properties whose setters go through SetProperty and raise change
 * notification. ArrayDims, SubVariableTags and Comment are plain auto-properties that store
 * whatever list or text is assigned and raise no notification.
 */
using FenviDor.HMIWizard;
using FenviDor.HMIWizard.Configurations.VariableTag;
using Csla;
using System.Collections.Generic;

namespace FenviDor.Hmi.DeviceTag.INVTTagImport
{
    public class INVTTagCompactInfo : BusinessBase<INVTTagCompactInfo>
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

        public static readonly PropertyInfo<int> StringLengthProperty = RegisterProperty<int>(c => c.StringLength);

        public int? StringLength
        {
            // StringLengthProperty is registered as int, so this getter converts an int and never
            // returns null.
            get { return GetProperty<int>(StringLengthProperty); }
            set { SetProperty(StringLengthProperty, value); }
        }    

        public List<ArrayDimInfo> ArrayDims { get; set; }

        /// <summary>
        /// 子变量标签
        /// </summary>
        public List<VariableTagNode> SubVariableTags { get; set; }
        public string Comment { get; set; }
    }
}
