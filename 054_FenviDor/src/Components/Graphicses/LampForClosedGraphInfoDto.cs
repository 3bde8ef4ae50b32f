/*
 * Carries the indicator-lamp settings for closed shapes; the Polygon, Rectangle and Sector info
 * DTOs here hold it as LampInfo. Beyond the six bit-address lamp members it shares with the
 * unclosed variant, it adds Fill, ComponentType and a word-address group.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using FenviDor.GraphicsDesign;
using FenviDor.Models.HMI;
using Newtonsoft.Json;

namespace FenviDor.Components.Graphicses
{
    using System;

    [ DataContract(Name = "LampForClosedGraphInfo", Namespace = "http://schemas.torvoto.com/fs/model/1") ]
    public class LampForClosedGraphInfoDto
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

        [ DataMember(Name = "Frequency", EmitDefaultValue = false) ]
        public int Frequency { get; set; }

        [ DataMember(Name = "Fill", EmitDefaultValue = false) ]
        public GraphicsFillDto Fill { get; set; }

        [ DataMember(Name = "ComponentType", EmitDefaultValue = false) ]
        public ComponentTypeDto ComponentType { get; set; }

        /// <summary>
        /// Order = 1 makes DataContractSerializer write this member and the three below after every
        /// unordered member, sorted alphabetically among themselves. That serializer also reads
        /// elements in that sequence, so changing an Order or Name here can leave existing data
        /// unread.
        /// </summary>
        [ DataMember(Name = "LampWordAddressList", EmitDefaultValue = false, Order = 1) ]
        public IList<LampAddressValueColorItemInfoDto> LampWordAddressList { get; set; }

        [ DataMember(Name = "UseWordAsLamp", EmitDefaultValue = false, Order = 1) ]
        public bool UseWordAsLamp { get; set; }

        [ DataMember(Name = "ControlWordAddress", EmitDefaultValue = false, Order = 1) ]
        public AddressInfoDto ControlWordAddress { get; set; }

        /// <summary>
        /// With EmitDefaultValue false a Version of 0 is not written, and data without a Version
        /// element reads back as 0, so the two cases look the same.
        /// </summary>
        [ DataMember(Name = "Version", EmitDefaultValue = false, Order = 1) ]
        public int Version { get; set; }
    }
}
