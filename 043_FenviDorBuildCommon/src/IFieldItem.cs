/*
 * Describes one parsed field of a StructNode: its type, name, offset and value, plus diff state, a
 * link to a related node, explanatory text and search links.
 */
using System;
using System.Collections.Generic;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;

namespace FenviDor.Build.Common
{
    /// <summary>
    /// 属性域，一个属性域属于一个结构节点（StructNode）属性指向父结构节点。
    /// 属性域一般分为类型，名称，长度，值4个重要的部分，从块里面读取出来便可构成属性域。
    /// 另外还有对应的数据，索引信息和颜色标识。这些可以后面根据自己的需求加入属性域类里面。
    /// </summary>
    public interface IFieldItem
    {
        string Type { get; }
        string Description { get; }
        string Name { get; }
        object Value { get; }
        object DiffValue { get; set; }
        bool IsColorDiff { get; set; }
        int Offset { get; }
        StructNode ParentNode { get; }
        /// <summary>
        /// ParentNode has no setter, so within this interface this method is the only way to attach
        /// a field to its node.
        /// </summary>
        void SetParentNode(StructNode parentNode);
        StructNode RelationNode { get; }
        string Detail { get; }
        string Explanation { get; }
        /// <summary>
        /// 索引信息
        /// </summary>
        IList<ISearchInfo> SearchInfos { get; }
    }
}
