/*
 * Describes one model node with its kind, access level and array shape, nesting child nodes in
 * Children to form a tree.
 */
using Client.Enumerations;
using System;
using System.Collections.Generic;

namespace Client.Dto
{
    public class NodeSetModelDto
    {
        public string Id { get; set; }

        public NodeSetDataType Type { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string DataType { get; set; }

        /// <summary>
        /// Nullable, so a node may carry no access level at all.
        /// </summary>
        public AccessLevelEnum? AccessLevel { get; set; }

        public bool IsArray { get; set; }

        public int ValueRank { get; set; }

        public List<uint> ArrayDimensions { get; set; }

        /// <summary>
        /// Unlike the data-type DTO, ParentId here has no JsonIgnore and is serialized.
        /// </summary>
        public string ParentId { get; set; }

        public bool Arguments { get; set; }

        /// <summary>
        /// 子节点
        /// </summary>
        public List<NodeSetModelDto> Children { get; set; }
    }
}
