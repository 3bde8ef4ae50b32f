/*
 * Describes one data-type node in a tree, holding its name, type text and array shape, with nested
 * nodes in Children.
 */
using Client.Enumerations;
using Csla;
using Newtonsoft.Json;
using System.Collections.Generic;
using Xceed.Wpf.Toolkit;

namespace Client.Dto
{
    public class NodeSetDataTypeDto
    {
        /// <summary>
        /// Newtonsoft.Json skips this and ParentId, so both stay null after deserialization unless
        /// set in code.
        /// </summary>
        [JsonIgnore]
        public string Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string DataType { get; set; }

        [JsonIgnore]
        public string ParentId { get; set; }

        public bool IsArray { get; set; }

        public int ValueRank { get; set; }

        public List<uint> ArrayDimensions { get; set; }

        /// <summary>
        /// 子节点
        /// </summary>
        public List<NodeSetDataTypeDto> Children { get; set; }
    }

}
