/*
 * Describes one OPC UA variable tag as a CSLA managed business object: name, data type, string
 * length, array dimensions, comment, id and two flags. Every value is kept in a property
 * registered with CSLA rather than in a plain field. Child tags are instances of the same class
 * held in SubVariableTags, so a structured variable forms a tree that callers walk recursively.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Csla;
using FenviDor.HMIWizard.Configurations.VariableTag;
using FenviDor.Model;

namespace FenviDor.HMIWizard {
    public class OpcUaVariableTagInfo : XmlModelBase<OpcUaVariableTagInfo> {
        /// <summary>
        /// Gives every instance an empty child list, so code walking the tree can enumerate
        /// SubVariableTags without a null check; ArrayDims gets no such starting list and stays
        /// unset until assigned.
        /// </summary>
        public OpcUaVariableTagInfo() {
            SubVariableTags = new List<OpcUaVariableTagInfo>();
        }

        public string Name
        {
            get { return GetProperty(NameProperty); }
            set { SetProperty(NameProperty, value); }
        }
        /// <summary>
        /// Each property pairs a getter and setter with a static PropertyInfo from
        /// RegisterProperty, where the lambda names the property; GetProperty and SetProperty go
        /// through CSLA's managed field storage, so values should be changed via the setters.
        /// </summary>
        public static readonly PropertyInfo<string> NameProperty =
            RegisterProperty<string>(c => c.Name);

        public string DataType
        {
            get { return GetProperty(DataTypeProperty); }
            set { SetProperty(DataTypeProperty, value); }
        }
        public static readonly PropertyInfo<string> DataTypeProperty =
            RegisterProperty<string>(c => c.DataType);

        /// <summary>
        /// The length is held as text, not as a number, so any caller needing a numeric length must
        /// parse it and handle an unset value.
        /// </summary>
        public string StringLength
        {
            get { return GetProperty(StringLengthProperty); }
            set { SetProperty(StringLengthProperty, value); }
        }
        public static readonly PropertyInfo<string> StringLengthProperty =
            RegisterProperty<string>(c => c.StringLength);

        public List<ArrayDimInfo> ArrayDims
        {
            get { return GetProperty(ArrayDimsProperty); }
            set { SetProperty(ArrayDimsProperty, value); }
        }
        public static readonly PropertyInfo<List<ArrayDimInfo>> ArrayDimsProperty =
            RegisterProperty<List<ArrayDimInfo>>(c => c.ArrayDims);

        public bool IsSelected
        {
            get { return GetProperty(IsSelectedProperty); }
            set { SetProperty(IsSelectedProperty, value); }
        }
        public static readonly PropertyInfo<bool> IsSelectedProperty =
            RegisterProperty<bool>(c => c.IsSelected);

        public bool IsImport
        {
            get { return GetProperty(IsImportProperty); }
            set { SetProperty(IsImportProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsImportProperty =
            RegisterProperty<bool>(c => c.IsImport);

        public string Comment
        {
            get { return GetProperty(CommentProperty); }
            set { SetProperty(CommentProperty, value); }
        }

        public static readonly PropertyInfo<string> CommentProperty =
            RegisterProperty<string>(c => c.Comment);

        public string Id
        {
            get { return GetProperty(IdProperty); }
            set { SetProperty(IdProperty, value); }
        }

        public static readonly PropertyInfo<string> IdProperty =
            RegisterProperty<string>(c => c.Id);

        /// <summary>
        /// Children share this type, so nesting can go to any depth; assigning the setter replaces
        /// the whole list instance rather than merging into it.
        /// </summary>
        public List<OpcUaVariableTagInfo> SubVariableTags
        {
            get { return GetProperty(SubVariableTagsProperty); }
            set { SetProperty(SubVariableTagsProperty, value); }
        }

        public static readonly PropertyInfo<List<OpcUaVariableTagInfo>> SubVariableTagsProperty =
            RegisterProperty<List<OpcUaVariableTagInfo>>(c => c.SubVariableTags);
    }
}
