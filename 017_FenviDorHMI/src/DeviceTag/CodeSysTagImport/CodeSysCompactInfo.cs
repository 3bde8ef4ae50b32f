/*
 * Holds one row of the CodeSys tag import grid: a selection flag, name, data type and optional
 * string length, kept as CSLA managed properties so setting them raises change notifications for
 * the bound grid. Array dimensions, sub-variables and comment are plain auto-properties without
 * notification, which the import view model fills straight from the parsed tag nodes.
 */
using FenviDor.HMIWizard;
using Csla;
using FenviDor.HMIWizard.Configurations.VariableTag;
using System.Collections.Generic;

namespace FenviDor.Hmi.DeviceTag.CodeSysTagImport
{
    public class CodeSysCompactInfo : BusinessBase<CodeSysCompactInfo>
    {
        #region Property
        /// <summary>
        /// Flipped by the grid, by DeviceTagsAll and read by ListBoxDeviceClick and Import; with no
        /// registered default it starts false, so new rows are unselected.
        /// </summary>
        public static readonly PropertyInfo<bool> IsSelectedProperty = RegisterProperty<bool>((c) => c.IsSelected);
        public bool IsSelected
        {
            get
            {
                return GetProperty<bool>(IsSelectedProperty);
            }
            set
            {
                SetProperty(IsSelectedProperty, value);
            }
        }
        public static readonly PropertyInfo<string> NameProperty = RegisterProperty<string>((c) => c.Name);
        public string Name
        {
            get
            {
                return GetProperty<string>(NameProperty);
            }
            set
            {
                SetProperty(NameProperty, value);
            }
        }

        public static readonly PropertyInfo<string> DataTypeProperty = RegisterProperty<string>((c) => c.DataType);
        public string DataType
        {
            get
            {
                return GetProperty<string>(DataTypeProperty);
            }
            set
            {
                SetProperty(DataTypeProperty, value);
            }
        }

        /// <summary>
        /// Nullable so a row can carry no length; the import copies the parser's value unchanged.
        /// </summary>
        public static readonly PropertyInfo<int?> StringLengthProperty = RegisterProperty<int?>((c) => c.StringLength);
        public int? StringLength
        {
            get
            {
                return GetProperty(StringLengthProperty);
            }
            set
            {
                SetProperty<int?>(StringLengthProperty, value);
            }
        }

        /// <summary>
        /// These lists are assigned by reference from the parser's nodes, so the row and the parsed
        /// tree share the same list objects.
        /// </summary>
        public List<ArrayDimInfo> ArrayDims { get; set; }

        public List<VariableTagNode> SubVariableTags { get; set; }
        public string Comment { get; set; }
        #endregion
    }
}
