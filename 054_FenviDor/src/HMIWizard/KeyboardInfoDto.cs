/*
 * Holds the external keyboard settings of an HMI project as a data contract: whether a keyboard is
 * used, its type, id, name and driver, the serial link it runs over, six numeric key settings,
 * mapping and port type. HMIProjectInfoDto.Default leaves HMIProjectInfoDto.KeyboardInfo null, so
 * this object is not written until something assigns it.
 */
namespace FenviDor.HMIWizard
{
    using Newtonsoft.Json;
    using System.Runtime.Serialization;

    [DataContract(Name = "KeyboardInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class KeyboardInfoDto
    {
        [DataMember(Name = "IsUseKeyBoard", EmitDefaultValue = false)]
        public bool IsUseKeyBoard { get; set; }

        [DataMember(Name = "KeyboardType", EmitDefaultValue = false)]
        public KeyboardTypeDto KeyboardType { get; set; }

        [DataMember(Name="KeyboardID",EmitDefaultValue=false)]
        public int KeyboardID { get; set; }

        [DataMember(Name="KeyboardName",EmitDefaultValue=false)]
        public string KeyboardName { get; set; }

        [DataMember(Name = "DriverName", EmitDefaultValue = false)]
        public string DriverName { get; set; }

        [DataMember(Name = "ComPort", EmitDefaultValue = false)]
        public string ComPort { get; set; }

        /// <summary>
        /// WorkMode, Parity and PortType are enums, and whichever of their members has the value
        /// zero is the one left out when written.
        /// </summary>
        [DataMember(Name = "WorkMode", EmitDefaultValue = false)]
        public CommunicationTypeDto WorkMode { get; set; }

        /// <summary>
        /// Baud, DataBits and StopBits are plain ints with no range check here. A value of 0 is
        /// omitted when written and reads back as 0, so an unset value and an explicit 0 cannot be
        /// told apart after a round trip.
        /// </summary>
        [DataMember(Name = "Baud", EmitDefaultValue = false)]
        public int Baud { get; set; }

        [DataMember(Name = "DataBits", EmitDefaultValue = false)]
        public int DataBits { get; set; }

        [DataMember(Name = "StopBits", EmitDefaultValue = false)]
        public int StopBits { get; set; }

        [DataMember(Name = "Parity", EmitDefaultValue = false)]
        public ParityTypeDto Parity { get; set; }

        /// <summary>
        /// The six key settings are independent ints, and like every other member here each is
        /// skipped when it is 0.
        /// </summary>
        [DataMember(Name = "FirKeySetting", EmitDefaultValue = false)]
        public int FirKeySetting { get; set; }

        [DataMember(Name = "SecKeySetting", EmitDefaultValue = false)]
        public int SecKeySetting { get; set; }

        [DataMember(Name = "ThirKeySetting", EmitDefaultValue = false)]
        public int ThirKeySetting { get; set; }

        [DataMember(Name = "FouKeySetting", EmitDefaultValue = false)]
        public int FouKeySetting { get; set; }

        [DataMember(Name = "FifKeySetting", EmitDefaultValue = false)]
        public int FifKeySetting { get; set; }

        [DataMember(Name = "SixKeySetting", EmitDefaultValue = false)]
        public int SixKeySetting { get; set; }

        [DataMember(Name="IsUseMapping",EmitDefaultValue=false)]
        public bool IsUseMapping { get; set; }

        [DataMember(Name = "PortType", EmitDefaultValue = false)]
        public KeyboardPortTypeDto PortType { get; set; }

        /// <summary>
        /// Order = 1 places Version after every unordered member when written.
        /// </summary>
        [DataMember(Name = "Version", EmitDefaultValue = false,Order=1)]
        public int Version { get; set; }

    }
}
