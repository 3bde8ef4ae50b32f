/*
 * Represents one decoded field of a binary struct: its value, the stream offset where it was read,
 * labels, an optional explanation and a list of search entries. The typed Value is also exposed as
 * object through IFieldItem, so one list can hold fields of different types. The owning
 * StructNode's field list calls SetParentNode when the item is inserted, which fills ParentNode.
 */
using System.Collections.Generic;

namespace FenviDor.Build.Common
{
    public class FieldItem<T> : IFieldItem
    {
        public FieldItem(string desc, string name, T value, int offset, string type = null, string detail = null)
        {
            // Without a type label, the label comes from the value's runtime type; for a
            // reference-type T, a null value then throws NullReferenceException because GetType is
            // called on it.
            Type = string.IsNullOrEmpty(type) ? value.GetType().GetTypeName() : type;
            Description = desc;
            Detail = detail;
            Name = name;
            Value = value;
            Offset = offset;
            IsColorDiff = false;
            SearchInfos = new List<ISearchInfo>();
        }

        /// <summary>
        /// 类型名
        /// </summary>
        public string Type { get; set; }

        public string Description { get; set; }
        public string Name { get; set; }
        public T Value { get; set; }

        public object DiffValue { get; set; }

        object IFieldItem.Value
        {
            get { return Value; }
        }

        public int Offset { get; set; }

        /// <summary>
        /// 父节点
        /// </summary>
        public StructNode ParentNode { get; private set; }

        /// <summary>
        /// 关联节点
        /// </summary>
        public StructNode RelationNode { get; set; }

        public string Detail { get; set; }

        /// <summary>
        /// 有些信息可以解释显示的，则使用该属性进行解释。
        /// </summary>
        public string Explanation { get; set; }

        public IList<ISearchInfo> SearchInfos { get; private set; }
        public bool IsColorDiff { get; set; }

        public void SetParentNode(StructNode parentNode)
        {
            ParentNode = parentNode;
        }
    }
}
