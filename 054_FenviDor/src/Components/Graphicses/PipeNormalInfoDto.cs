/*
 * Describes how a pipe is drawn: position, style, border and fill colours, diameter and wall
 * thickness, an optional switchable fill colour tied to an address, and the nested flow effect. It
 * does not implement INormalInfo and has no rotation member.
 */
using System.Runtime.Serialization;
using FenviDor.GraphicsDesign;
using FenviDor.Models.HMI;
using Newtonsoft.Json;

namespace FenviDor.Components.Graphicses
{
    [ DataContract(Name = "PipeNormalInfo", Namespace = "http://schemas.torvoto.com/fs/model/1") ]
    public class PipeNormalInfoDto
    {
        [ DataMember(Name = "Position", EmitDefaultValue = false) ]
        public GraphicsPositionDto Position { get; set; }

        [ DataMember(Name = "PipeStyleType", EmitDefaultValue = false) ]
        public PipeStyleTypeDto PipeStyleType { get; set; }

        [ DataMember(Name = "BorderColor", EmitDefaultValue = false) ]
        public string BorderColor { get; set; }

        [ DataMember(Name = "FillColor", EmitDefaultValue = false) ]
        public string FillColor { get; set; }

        /// <summary>
        /// Diameter and Thickness are integers, so fractional sizes cannot be stored; a value of 0
        /// is omitted on write and reads back as 0.
        /// </summary>
        [ DataMember(Name = "Diameter", EmitDefaultValue = false) ]
        public int Diameter { get; set; }

        [ DataMember(Name = "Thickness", EmitDefaultValue = false) ]
        public int Thickness { get; set; }

        /// <summary>
        /// This flag, ChangeableFillColor and FillColorChangeableAddress are separate members, and
        /// none of them is cleared or checked against the others here.
        /// </summary>
        [ DataMember(Name = "IsFillColorChangeable", EmitDefaultValue = false) ]
        public bool IsFillColorChangeable { get; set; }

        [ DataMember(Name = "ChangeableFillColor", EmitDefaultValue = false) ]
        public string ChangeableFillColor { get; set; }

        [ DataMember(Name = "FillColorChangeableAddress", EmitDefaultValue = false) ]
        public AddressInfoDto FillColorChangeableAddress { get; set; }

        [ DataMember(Name = "PipeFlowEffect", EmitDefaultValue = false) ]
        public PipeFlowEffectInfoDto PipeFlowEffect { get; set; }
    }
}
