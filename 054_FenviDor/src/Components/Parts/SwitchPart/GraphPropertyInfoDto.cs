/*
 * Data contract for how a switch part shows a graphic: whether a graphic is used, its id, its
 * width and height, a list of per-state appearances, and an index into that state list. Every
 * member is left out of the serialized form when it holds its default value. A false flag, a zero
 * size or index, a null list or an empty Guid is therefore written as absence and reads back as
 * that default.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.SwitchPart
{
    [DataContract(Name = "GraphPropertyInfo", Namespace = "http://schemas.torvoto.example/fs/model/1")]
    public class GraphPropertyInfoDto
    {
        /// <summary>
        /// 是否显示图形
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool UseGraph { get; set; }

        /// <summary>
        /// 图形id
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Guid Id { get; set; }

        /// <summary>
        /// 图形状态信息
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public List<GraphStateInfoDto> GraphStateInfos { get; set; }

        /// <summary>
        /// 图形宽度
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public double GraphWidth { get; set; }

        /// <summary>
        /// 图形高度
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public double GraphHeight { get; set; }

        /// <summary>
        /// 图形状态列表的角标
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 1)]
        public int StatusIndex { get; set; }

        /// <summary>
        /// Order 1 places StatusIndex and Version after the unordered members. Within one Order the
        /// serializer sorts members by name, so StatusIndex is written before Version.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 1)]
        public int Version { get; set; }

        /// <summary>
        /// Order 2 puts IsGraphNecessary last in the element sequence.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 2)]
        public bool IsGraphNecessary { get; set; }
    }
}
