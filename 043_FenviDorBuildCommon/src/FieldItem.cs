/*
 * Holds one decoded field of a binary structure — its value, byte offset, type label and
 * descriptions — for display in a StructNode's field list, plus any search tags attached to it.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Build.Common.Structs;

namespace FenviDor.Build.Common
{
    public class FieldItem<T> : IFieldItem
    {
        public FieldItem(string desc, string name, [NotNull] T value, int offset, string type = null,
                         string detail = null)
        {
            // An explicit type label wins; when it is null or empty the label comes from the
            // value's runtime type, so a null value then throws NullReferenceException.
            Type = string.IsNullOrEmpty(type) ? value.GetType().GetTypeName() : type;
            Description = desc;
            Detail = detail;
            Name = name;
            Value = value;
            Offset = offset;
            IsColorDiff = false;
            SearchInfos = new List<ISearchInfo>();
        }

        #region IFieldItem(成员)

        public string Type { get; set; }
        public string Description { get; set; }
        public string Name { get; set; }

        public T Value { get; set; }
        public object DiffValue { get; set; }
        /// <summary>
        /// Explicit interface member exposing the typed Value as object, so code holding only
        /// IFieldItem can read it without knowing T.
        /// </summary>
        object IFieldItem.Value
        {
            get { return Value; }
        }

        public int Offset { get; set; }
        public StructNode ParentNode { get; private set; }
        public StructNode RelationNode { get; set; }
        public string Detail { get; set; }
        public string Explanation { get; set; }
        public IList<ISearchInfo> SearchInfos { get; private set; }
        public bool IsColorDiff { get; set; }

        /// <summary>
        /// Called by StructNode's field list when the item is inserted or replaced, which is why
        /// ParentNode has a private setter.
        /// </summary>
        public void SetParentNode(StructNode parentNode)
        {
            ParentNode = parentNode;
        }

        #endregion
    }
}
