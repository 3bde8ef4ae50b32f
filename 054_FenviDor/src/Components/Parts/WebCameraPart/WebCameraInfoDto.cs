/*
 * Models a web camera component for serialization. WebCameraInfoDto holds a WebCameraNormalDto and
 * a GraphicsPositionDto for display placement. The normal settings cover credentials, IP and port,
 * a register parameter address, and a fixed or register-driven RTSP address. They also hold state,
 * screenshot and control addresses, a save location given as a HistoryDataSaveTargetDto or a
 * register address, and a frame-drop flag. Most options come as a Use flag paired with an address
 * or value, and each member is omitted when it holds its default.
 */
namespace FenviDor.Components.Parts.WebCameraPart
{
    using System.Runtime.Serialization;
    using System.Net;

    using FenviDor.Components.Common;
    using FenviDor.GraphicsDesign;
    using FenviDor.GraphicsDesigner.Presentation.Media;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Address;
    using FenviDor.Models.HMI;

    /// <summary>
    /// DisplaySettings has no Order and WebCameraNormal has Order 10, so after the base members
    /// DisplaySettings is written first and WebCameraNormal last.
    /// </summary>
    [DataContract(Name = "WebCamera", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class WebCameraInfoDto : ComponentBaseDto
    {
        [DataMember(Name = "WebCameraNormal", EmitDefaultValue = false, Order = 10)]
        public WebCameraNormalDto WebCameraNormal { get; set; }
        [DataMember(Name = "DisplaySettings", EmitDefaultValue = false)]
        public GraphicsPositionDto DisplaySettings { get; set; }
    }
    /// <summary>
    /// Every member shares Order 10, so write order falls back to ordinal name comparison. Ip
    /// precedes Port, and RegisterAddress precedes RtspAddress because 'e' sorts before 't'.
    /// UserName and UserPwd come after every Use flag, UseState included, because an uppercase
    /// letter after Use sorts before lowercase 'r'.
    /// </summary>
    [DataContract(Name = "WebCameraNormal", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class WebCameraNormalDto
    {
        [DataMember(Name = "UseDefaultConfig", EmitDefaultValue = false, Order = 10)]
        public bool UseDefaultConfig { get; set; }
        [DataMember(Name = "UserName", EmitDefaultValue = false, Order = 10)]
        public string UserName { get; set; }
        [DataMember(Name = "UserPwd", EmitDefaultValue = false, Order = 10)]
        public string UserPwd { get; set; }
        [DataMember(Name = "Ip", EmitDefaultValue = false, Order = 10)]
        public IPAddress Ip { get; set; }
        /// <summary>
        /// Port is a signed int, and 0 is not written, so an unset port and port 0 read back alike.
        /// </summary>
        [DataMember(Name = "Port", EmitDefaultValue = false, Order = 10)]
        public int Port { get; set; }
        [DataMember(Name = "UseRegisterSetParameter", EmitDefaultValue = false, Order = 10)]
        public bool UseRegisterSetParameter { get; set; }
        [DataMember(Name = "RegisterAddress", EmitDefaultValue = false, Order = 10)]
        public AddressInfoDto RegisterAddress { get; set; }
        [DataMember(Name = "UseRtspConfig", EmitDefaultValue = false, Order = 10)]
        public bool UseRtspConfig { get; set; }
        [DataMember(Name = "RtspAddress", EmitDefaultValue = false, Order = 10)]
        public string RtspAddress { get; set; }
        [DataMember(Name = "UseDynamicRtspSet", EmitDefaultValue = false, Order = 10)]
        public bool UseDynamicRtspSet { get; set; }
        [DataMember(Name = "DynamicRtspAddress", EmitDefaultValue = false, Order = 10)]
        public AddressInfoDto DynamicRtspAddress { get; set; }
        [DataMember(Name = "UseState", EmitDefaultValue = false, Order = 10)]
        public bool UseState { get; set; }
        [DataMember(Name = "StateAddress", EmitDefaultValue = false, Order = 10)]
        public AddressInfoDto StateAddress { get; set; }
        [DataMember(Name = "UseScreenshotFunction", EmitDefaultValue = false, Order = 10)]
        public bool UseScreenshotFunction { get; set; }
        [DataMember(Name = "ScreenshotFunctionAddress", EmitDefaultValue = false, Order = 10)]
        public AddressInfoDto ScreenshotFunctionAddress { get; set; }
        [DataMember(Name = "SaveSetLocation", EmitDefaultValue = false, Order = 10)]
        public bool SaveSetLocation { get; set; }
        /// <summary>
        /// A SaveTarget equal to its type's default is left out, like every other member here.
        /// </summary>
        [DataMember(Name = "SaveTarget", EmitDefaultValue = false, Order = 10)]
        public HistoryDataSaveTargetDto SaveTarget { get; set; }
        [DataMember(Name = "UseRegisterSetLocation", EmitDefaultValue = false, Order = 10)]
        public bool UseRegisterSetLocation { get; set; }
        [DataMember(Name = "RegisterSetLocationAddress", EmitDefaultValue = false, Order = 10)]
        public AddressInfoDto RegisterSetLocationAddress { get; set; }
        [DataMember(Name = "UseControl", EmitDefaultValue = false, Order = 10)]
        public bool UseControl { get; set; }
        [DataMember(Name = "ControlAddress", EmitDefaultValue = false, Order = 10)]
        public AddressInfoDto ControlAddress { get; set; }
        [DataMember(Name = "UseFrameDrop", EmitDefaultValue = false, Order = 10)]
        public bool UseFrameDrop { get; set; }
    }
}
