/*
 * Nested in PipeNormalInfoDto as PipeFlowEffect, it records whether the flow effect is on, its
 * direction, speed, arrow style and arrow colour, and an optional control address.
 */
using System.Runtime.Serialization;
using FenviDor.Models.HMI;
using Newtonsoft.Json;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    ///   管道流动效果信息
    /// </summary>
    [ DataContract(Name = "PipeFlowEffectInfo", Namespace = "http://schemas.torvoto.com/fs/model/1") ]
    public class PipeFlowEffectInfoDto
    {
        [ DataMember(Name = "IsEnableFlowEffect", EmitDefaultValue = false) ]
        public bool IsEnableFlowEffect { get; set; }

        [ DataMember(Name = "PipeFlowDirectionType", EmitDefaultValue = false) ]
        public PipeFlowDirectionTypeDto PipeFlowDirectionType { get; set; }

        [ DataMember(Name = "PipeFlowSpeedType", EmitDefaultValue = false) ]
        public PipeFlowSpeedTypeDto PipeFlowSpeedType { get; set; }

        /// <summary>
        /// IsFlowControl and FlowControlAddress are stored independently: the DTO does not require
        /// an address when the flag is true, and a null address is simply not written.
        /// </summary>
        [ DataMember(Name = "IsFlowControl", EmitDefaultValue = false) ]
        public bool IsFlowControl { get; set; }

        [ DataMember(Name = "FlowControlAddress", EmitDefaultValue = false) ]
        public AddressInfoDto FlowControlAddress { get; set; }

        [ DataMember(Name = "PipeFlowArrowStyleType", EmitDefaultValue = false) ]
        public PipeFlowArrowStyleTypeDto PipeFlowArrowStyleType { get; set; }

        [ DataMember(Name = "ArrowColor", EmitDefaultValue = false) ]
        public string ArrowColor { get; set; }
    }
}
