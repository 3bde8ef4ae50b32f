/*
 * Line and PolyLine info DTOs hold this as LampInfo. It has the same six lamp members the
 * closed-shape variant carries, without fill, component type or word-address members.
 */
using System.Runtime.Serialization;
using FenviDor.GraphicsDesign;
using FenviDor.Models.HMI;
using Newtonsoft.Json;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    ///   非封闭图形作为指示灯的设置数据
    /// </summary>
    [ DataContract(Name = "LampForUnClosedGraphInfo", Namespace = "http://schemas.torvoto.com/fs/model/1") ]
    public class LampForUnClosedGraphInfoDto
    {
        [ DataMember(Name = "UseAsLamp", EmitDefaultValue = false) ]
        public bool UseAsLamp { get; set; }

        [ DataMember(Name = "ControlAddress", EmitDefaultValue = false) ]
        public AddressInfoDto ControlAddress { get; set; }

        [ DataMember(Name = "IsChangeColor", EmitDefaultValue = false) ]
        public bool IsChangeColor { get; set; }

        [ DataMember(Name = "Color", EmitDefaultValue = false) ]
        public string Color { get; set; }

        [ DataMember(Name = "IsFlicker", EmitDefaultValue = false) ]
        public bool IsFlicker { get; set; }

        /// <summary>
        /// A Frequency of 0 and false flags are dropped on write because of EmitDefaultValue false,
        /// and missing elements read back as 0 and false, so an unset value and an explicit 0
        /// cannot be told apart.
        /// </summary>
        [ DataMember(Name = "Frequency", EmitDefaultValue = false) ]
        public int Frequency { get; set; }
    }
}
