/*
 * Holds the flow-block settings that PipelineInfoDto carries as FlowBlockSettings, as a data
 * contract for DataContractSerializer. Because every member sets EmitDefaultValue to false, any
 * property left at its type's default (0, false or null) is left out of the output, and reading
 * such output gives that default back. Members without an Order are written first, then the Order
 * 1 group, then Order 2, and alphabetically by contract name within each group. So adding a member
 * with a higher Order puts it after all existing ones without moving them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.Components.Parts.PipelinePart
{
    /// <summary>
    ///  流动块组件通用信息
    /// </summary>
    [DataContract(Name = "FlowBlockNormalInfoDto", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class FlowBlockNormalInfoDto : ComponentBaseDto
    {
        /// <summary>
        /// 流动区域宽度
        /// </summary>
        [DataMember(Name = "FlowAreaWidth", EmitDefaultValue = false)]
        public int FlowAreaWidth { get; set; }

        /// <summary>
        /// 流动区域长度
        /// </summary>
        [DataMember(Name = "FlowAreaLength", EmitDefaultValue = false)]
        public int FlowAreaLength { get; set; }

        /// <summary>
        /// 流动块宽度
        /// </summary>
        [DataMember(Name = "FlowBlockWidth", EmitDefaultValue = false)]
        public int FlowBlockWidth { get; set; }

        /// <summary>
        /// 流动块长度
        /// </summary>
        [DataMember(Name = "FlowBlockLength", EmitDefaultValue = false)]
        public int FlowBlockLength { get; set; }

        /// <summary>
        /// 流动方向地址
        /// </summary>
        [DataMember(Name = "FlowDirAddress", EmitDefaultValue = false)]
        public Models.HMI.AddressInfoDto FlowDirAddress { get; set; }

        /// <summary>
        /// 流动块图符
        /// </summary>
        [DataMember(Name = "GraphId", EmitDefaultValue = false)]
        public Guid GraphId { get; set; }

        /// <summary>
        /// 流动块图符显示时默认索引值
        /// </summary>
        [DataMember(Name = "StatusIndex", EmitDefaultValue = false)]
        public int StatusIndex { get; set; }

        /// <summary>
        /// 流动块方向
        /// </summary>
        [DataMember(Name = "FlowBlockDirection", EmitDefaultValue = false)]
        public FlowBlockDirectionTypeDto FlowBlockDirection { get; set; }

        /// <summary>
        /// 速度
        /// </summary>
        [DataMember(Name = "SpeedType", Order = 1, EmitDefaultValue = false)]
        public HMIWizard.StationNoTypeDto SpeedType { get; set; }

        /// <summary>
        /// 固定速度值
        /// </summary>
        [DataMember(Name = "ConstantSpeed", Order = 1, EmitDefaultValue = false)]
        public int ConstantSpeed { get; set; }

        /// <summary>
        /// 是否使用条件流动
        /// </summary>
        [DataMember(Name = "IsUseConditionFlow", Order = 1, EmitDefaultValue = false)]
        public bool IsUseConditionFlow { get; set; }

        /// <summary>
        /// 触发条件
        /// </summary>
        [DataMember(Name = "TriggerConditions", Order = 1, EmitDefaultValue = false)]
        public List<Models.HMI.GraphicsVisibilityConditionInfoDto> TriggerConditions { get; set; }

        /// <summary>
        /// 版本号
        /// </summary>
        [DataMember(Name = "Version", Order = 1, EmitDefaultValue = false)]
        public int Version { get; set; }

        /// <summary>
        /// Serialized alone in the Order 2 group, so it is written after every Order 1 member,
        /// including Version. Its type is named in full from the Shapes namespace and differs from
        /// the SpeedType member above. Like the others, it is left out when it holds its type's
        /// default.
        /// </summary>
        [DataMember(Name = "SpeedTypes", Order = 2, EmitDefaultValue = false)]
        public FenviDor.GraphicsDesigner.Presentation.Shapes.ValuesTypeDto SpeedTypes { get; set; }
    }
}
