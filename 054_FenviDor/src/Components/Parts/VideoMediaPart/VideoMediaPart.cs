/*
 * Declares data contracts for a streaming-media part and a play-control block.
 * StreamingMediaInfoDto ties together a StreamingMediaNormalInfoDto for the source and register
 * control, a VideoInfoDto with storage directory, free-storage and register options, display
 * settings, and a graph-property block taken from the switch part's namespace. StringInfoDto lets
 * URL, IP address, port and service number each be held as a constant string or an address. The
 * types declared beside PlayControlInfoDto do not reference it. Every member omits its default
 * value on write and reads back that default when absent.
 */
namespace FenviDor.Components.Parts.VideoMediaPart
{
    using System.Runtime.Serialization;

    using FenviDor.Models.HMI;

    /// <summary>
    /// Most features are a bool beside the address it would use, for example UsePlayTime with
    /// PlayTimeAddress. A null address is simply omitted, and the class does not require the
    /// address when the flag is set.
    /// </summary>
    [DataContract(Namespace = "http://schemas.torvoto.com/fs/model/1", Name = "PlayControlInfo")]
    public class PlayControlInfoDto
    {
        [DataMember(Name = "RepeatMode", EmitDefaultValue = false)]
        public MediaPlayerRepeatModeDto RepeatMode { get; set; }

        [DataMember(Name = "StopAfterPlayedAll", EmitDefaultValue = false)]
        public bool StopAfterPlayedAll { get; set; }

        /// <summary>
        /// RepeatMode is stored together with RepeatModeFromRegister and
        /// RepeatModeControlBitAddress; this class keeps all three and does not pick one.
        /// </summary>
        [DataMember(Name = "RepeatModeFromRegister", EmitDefaultValue = false)]
        public bool RepeatModeFromRegister { get; set; }

        [DataMember(Name = "RepeatModeControlBitAddress", EmitDefaultValue = false)]
        public AddressInfoDto RepeatModeControlBitAddress { get; set; }

        [DataMember(Name = "StartPlayingWhenWindowOpened", EmitDefaultValue = false)]
        public bool StartPlayingWhenWindowOpened { get; set; }

        [DataMember(Name = "UseBuiltinPlayButton", EmitDefaultValue = false)]
        public bool UseBuiltinPlayButton { get; set; }

        [DataMember(Name = "DisplayTime", EmitDefaultValue = false)]
        public bool DisplayTime { get; set; }

        /// <summary>
        /// A DisplayTimeMode at its zero value is not written, so the zero member is what readers
        /// get whenever the element is missing.
        /// </summary>
        [DataMember(Name = "DisplayTimeMode", EmitDefaultValue = false)]
        public DisplayTimeModeDto DisplayTimeMode { get; set; }

        [DataMember(Name = "ControlPlayerUsingRegister", EmitDefaultValue = false)]
        public bool ControlPlayerUsingRegister { get; set; }

        [DataMember(Name = "UsePlayControl", EmitDefaultValue = false)]
        public bool UsePlayControl { get; set; }

        [DataMember(Name = "PlayControlAddress", EmitDefaultValue = false)]
        public AddressInfoDto PlayControlAddress { get; set; }

        [DataMember(Name = "UsePlayTime", EmitDefaultValue = false)]
        public bool UsePlayTime { get; set; }

        [DataMember(Name = "PlayTimeAddress", EmitDefaultValue = false)]
        public AddressInfoDto PlayTimeAddress { get; set; }

        [DataMember(Name = "UseRemainingTime", EmitDefaultValue = false)]
        public bool UseRemainingTime { get; set; }

        [DataMember(Name = "RemainingTimeAddress", EmitDefaultValue = false)]
        public AddressInfoDto RemainingTimeAddress { get; set; }

        [DataMember(Name = "UseJumpToTime", EmitDefaultValue = false)]
        public bool UseJumpToTime { get; set; }

        [DataMember(Name = "JumpToTimeAddress", EmitDefaultValue = false)]
        public AddressInfoDto JumpToTimeAddress { get; set; }

        /// <summary>
        /// ToggleFullscreenByDoubleClick and ToggleFullscreenByRegister are independent and can
        /// both be true; only the register flag has an address, FullscreenControlBitAddress.
        /// </summary>
        [DataMember(Name = "ToggleFullscreenByDoubleClick", EmitDefaultValue = false)]
        public bool ToggleFullscreenByDoubleClick { get; set; }

        [DataMember(Name = "ToggleFullscreenByRegister", EmitDefaultValue = false)]
        public bool ToggleFullscreenByRegister { get; set; }

        [DataMember(Name = "FullscreenControlBitAddress", EmitDefaultValue = false)]
        public AddressInfoDto FullscreenControlBitAddress { get; set; }
    }

    /// <summary>
    /// As a ComponentBaseDto subclass, base members are written first, then these four in
    /// alphabetical order: DisplaySettings, GraphProperty, NormalInfo, VideoInfo.
    /// </summary>
    [DataContract(Namespace = "http://schemas.torvoto.com/fs/model/1", Name = "StreamingMediaInfo")]
    public class StreamingMediaInfoDto : ComponentBaseDto
    {
        [DataMember(Name = "NormalInfo", EmitDefaultValue = false)]
        public StreamingMediaNormalInfoDto NormalInfo { get; set; }

        [DataMember(Name = "VideoInfo", EmitDefaultValue = false)]
        public VideoInfoDto VideoInfo { get; set; }

        [DataMember(Name = "DisplaySettings", EmitDefaultValue = false)]
        public DisplaySettingsWithConditionInfoDto DisplaySettings { get; set; }

        /// <summary>
        /// GraphProperty uses GraphPropertyInfoDto from the SwitchPart namespace, so any change to
        /// that contract changes this one too.
        /// </summary>
        [DataMember(Name = "GraphProperty", EmitDefaultValue = false)]
        public FenviDor.Components.Parts.SwitchPart.GraphPropertyInfoDto GraphProperty { get; set; }
    }

    /// <summary>
    /// URL, IPAddress, Port and FlexServiceNumber are each a StringInfoDto, so each can
    /// independently be a constant or an address; Port is held as a string-or-address rather than a
    /// number.
    /// </summary>
    [DataContract(Namespace = "http://schemas.torvoto.com/fs/model/1", Name = "StreamingMediaNormalInfo")]
    public class StreamingMediaNormalInfoDto
    {
        [DataMember(Name = "Format", EmitDefaultValue = false)]
        public StreamingMediaFormatDto Format { get; set; }

        [DataMember(Name = "UseRegisterControl", EmitDefaultValue = false)]
        public bool UseRegisterControl { get; set; }

        [DataMember(Name = "RegisterControlAddress", EmitDefaultValue = false)]
        public AddressInfoDto RegisterControlAddress { get; set; }

        [DataMember(Name = "MediaSource", EmitDefaultValue = false)]
        public MediaSourceDto MediaSource { get; set; }

        [DataMember(Name = "URL", EmitDefaultValue = false)]
        public StringInfoDto URL { get; set; }

        [DataMember(Name = "IPAddress", EmitDefaultValue = false)]
        public StringInfoDto IPAddress { get; set; }

        [DataMember(Name = "Port", EmitDefaultValue = false)]
        public StringInfoDto Port { get; set; }

        [DataMember(Name = "FlexServiceNumber", EmitDefaultValue = false)]
        public StringInfoDto FlexServiceNumber { get; set; }

        [DataMember(Name = "SwitchAddress", EmitDefaultValue = false)]
        public AddressInfoDto SwitchAddress { get; set; }

        /// <summary>
        /// UseDoubleClickSFS and UseAddressSFS are separate flags, and SFSAddress is stored with
        /// them whichever is set.
        /// </summary>
        [DataMember(Name = "UseDoubleClickSFS", EmitDefaultValue = false)]
        public bool UseDoubleClickSFS { get; set; }

        [DataMember(Name = "UseAddressSFS", EmitDefaultValue = false)]
        public bool UseAddressSFS { get; set; }

        [DataMember(Name = "SFSAddress", EmitDefaultValue = false)]
        public AddressInfoDto SFSAddress { get; set; }
    }

    /// <summary>
    /// Type sits beside both Constant and Variable, and both are kept whatever Type holds; a null
    /// Constant or Variable is omitted. Enable is a separate flag, and false is not written.
    /// </summary>
    [DataContract(Namespace = "http://schemas.torvoto.com/fs/model/1", Name = "StringInfo")]
    public class StringInfoDto
    {
        [DataMember(Name = "Type", EmitDefaultValue = false)]
        public StringInfoTypeDto Type { get; set; }

        [DataMember(Name = "Constant", EmitDefaultValue = false)]
        public string Constant { get; set; }

        [DataMember(Name = "Variable", EmitDefaultValue = false)]
        public AddressInfoDto Variable { get; set; }

        [DataMember(Name = "Enable", EmitDefaultValue = false)]
        public bool Enable { get; set; }
    }

    /// <summary>
    /// Each option flag here, such as IsStorageNotEnoughAlarm or IsClearHisRegister, is stored
    /// beside its address or value without any link enforced between them.
    /// </summary>
    [DataContract(Namespace = "http://schemas.torvoto.com/fs/model/1", Name = "VideoInfo")]
    public class VideoInfoDto
    {
        [DataMember(Name = "IsUseVideo", EmitDefaultValue = false)]
        public bool IsUseVideo { get; set; }

        [DataMember(Name = "SaveArea", EmitDefaultValue = false)]
        public VideoSaveAreaTypeDto SaveArea { get; set; }

        [DataMember(Name = "RecordAndStop", EmitDefaultValue = false)]
        public AddressInfoDto RecordAndStop { get; set; }

        [DataMember(Name = "StorageDirectory", EmitDefaultValue = false)]
        public string StorageDirectory { get; set; }

        [DataMember(Name = "StorageFull", EmitDefaultValue = false)]
        public VideoStorageFullTypeDto StorageFull { get; set; }

        [DataMember(Name = "IsStorageNotEnoughAlarm", EmitDefaultValue = false)]
        public bool IsStorageNotEnoughAlarm { get; set; }

        /// <summary>
        /// FreeStorage is a plain int with no unit or range fixed here; 0 is omitted on write and
        /// reads back as 0.
        /// </summary>
        [DataMember(Name = "FreeStorage", EmitDefaultValue = false)]
        public int FreeStorage { get; set; }

        [DataMember(Name = "NoticeRegister", EmitDefaultValue = false)]
        public AddressInfoDto NoticeRegister { get; set; }

        [DataMember(Name = "IsClearHisRegister", EmitDefaultValue = false)]
        public bool IsClearHisRegister { get; set; }

        [DataMember(Name = "ClearHisRegister", EmitDefaultValue = false)]
        public AddressInfoDto ClearHisRegister { get; set; }

        /// <summary>
        /// CompressionRatio is an enum whose zero member is never written and is what a reader gets
        /// when the element is absent.
        /// </summary>
        [DataMember(Name = "CompressionRatio", EmitDefaultValue = false)]
        public VideoCompressionRatioTypeDto CompressionRatio { get; set; }
    }
}
