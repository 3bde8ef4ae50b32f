/*
 * Root contract built on XmlFileModelBaseDto that stores on/off flags, a compression type, a
 * monitoring system type, a port type, a video source number, a fixed port number and several PLC
 * addresses. Every member is omitted when it is at its default. IsRegisterControl and
 * IsChannelSwitchControl sit beside address members of like name, but nothing here ties each pair
 * together. A non-null address is written whatever its flag says.
 */
using System.Runtime.Serialization;
using FenviDor.Model;
using FenviDor.Models.HMI;
using Name = FenviDor.Model.Name;

namespace FenviDor.HMI
{
    [DataContract(Name = "VideoOutputInfo", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class VideoOutputInfoDto : XmlFileModelBaseDto
    {
        [DataMember(Name = Name.VideoOutputInfo.IsUseVideoOutput, EmitDefaultValue = false)]
        public bool IsUseVideoOutput { get; set; }

        [DataMember(Name = Name.VideoOutputInfo.CompressedType, EmitDefaultValue = false)]
        public VideoOutputCompressedTypeDto CompressedType { get; set; }

        [DataMember(Name = Name.VideoOutputInfo.IsRegisterControl, EmitDefaultValue = false)]
        public bool IsRegisterControl { get; set; }

        [DataMember(Name = Name.VideoOutputInfo.RegisterControl, EmitDefaultValue = false)]
        public AddressInfoDto RegisterControl { get; set; }

        [DataMember(Name = Name.VideoOutputInfo.VideoSource, EmitDefaultValue = false)]
        public int VideoSource { get; set; }

        [DataMember(Name = Name.VideoOutputInfo.MonitoringSystem, EmitDefaultValue = false)]
        public VideoOutputMonitoringSystemTypeDto MonitoringSystem { get; set; }

        [DataMember(Name = Name.VideoOutputInfo.IsChannelSwitchControl, EmitDefaultValue = false)]
        public bool IsChannelSwitchControl { get; set; }

        [DataMember(Name = Name.VideoOutputInfo.ChannelSwitchControl, EmitDefaultValue = false)]
        public AddressInfoDto ChannelSwitchControl { get; set; }

        [DataMember(Name = Name.VideoOutputInfo.PortType, EmitDefaultValue = false)]
        public VideoOutputPortTypeDto PortType { get; set; }

        /// <summary>
        /// PortFixed and PortRegister are stored side by side with PortType. A PortFixed of 0 is
        /// omitted and reads back as 0.
        /// </summary>
        [DataMember(Name = Name.VideoOutputInfo.PortFixed, EmitDefaultValue = false)]
        public int PortFixed { get; set; }

        [DataMember(Name = Name.VideoOutputInfo.PortRegister, EmitDefaultValue = false)]
        public AddressInfoDto PortRegister { get; set; }

        [DataMember(Name = Name.VideoOutputInfo.StartAndStop, EmitDefaultValue = false)]
        public AddressInfoDto StartAndStop { get; set; }
    }
}
