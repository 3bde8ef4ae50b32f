/*
 * Describes a VNC client component for serialization. VNCClientDto pairs a VNCClientNormalDto with
 * conditional display settings. The normal settings group the IP address, the port and the
 * password, each as a VariableTypeDto followed by a literal value and an AddressDto. Every member
 * drops its default value when written.
 */
namespace FenviDor.Components.Parts.VNCClientPart
{
    using System.Net;
    using System.Runtime.Serialization;

    using FenviDor.Components.Common;
    using FenviDor.Components.Parts.CanvasComponentPart;
    using FenviDor.GraphicsDesigner.Presentation.Media;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using FenviDor.Hmi.Address;
    using FenviDor.Models.HMI;

    [DataContract(Name = "VNCClient", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class VNCClientDto : ComponentBaseDto
    {
        [DataMember(Name = "NormalSettings", EmitDefaultValue = false)]
        public VNCClientNormalDto NormalSettings { get; set; }
        [DataMember(Name = "DisplaySettings", EmitDefaultValue = false)]
        public DisplaySettingsWithConditionInfoDto DisplaySettings { get; set; }
    }
    /// <summary>
    /// The contract name VNCClientNoramlData is what appears in serialized data, so it must stay
    /// exactly as written for existing data to match this class.
    /// </summary>
    [DataContract(Name = "VNCClientNoramlData", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class VNCClientNormalDto
    {
        [DataMember(Name = "StartAddress", EmitDefaultValue = false)]
        public AddressDto StartAddress { get; set; }
        [DataMember(Name = "IPAddressType", EmitDefaultValue = false)]
        public VariableTypeDto IPAddressType{ get; set; }
        /// <summary>
        /// The simple name IPAddress here resolves to System.Net.IPAddress, because property names
        /// such as the IPAddress member below are not considered when a type name is looked up.
        /// </summary>
        [DataMember(Name = "IPAddressText", EmitDefaultValue = false)]
        public IPAddress IPAddressText { get; set; }
        [DataMember(Name = "IPAddress", EmitDefaultValue = false)]
        public AddressDto IPAddress { get; set; }

        [DataMember(Name = "PortType", EmitDefaultValue = false)]
        public VariableTypeDto PortType { get; set; }
        /// <summary>
        /// PortNum is unsigned, so it cannot hold a negative port, and a value of 0 is not written.
        /// </summary>
        [DataMember(Name = "PortNum", EmitDefaultValue = false)]
        public uint PortNum { get; set; }
        [DataMember(Name = "PortAddress", EmitDefaultValue = false)]
        public AddressDto PortAddress { get; set; }

        [DataMember(Name = "PasswordType", EmitDefaultValue = false)]
        public VariableTypeDto PasswordType { get; set; }
        [DataMember(Name = "PasswordText", EmitDefaultValue = false)]
        public string PasswordText { get; set; }
        [DataMember(Name = "PasswordAddress", EmitDefaultValue = false)]
        public AddressDto PasswordAddress { get; set; }
    }
}
