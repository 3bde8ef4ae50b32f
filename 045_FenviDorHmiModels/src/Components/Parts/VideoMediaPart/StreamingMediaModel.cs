/*
 * Holds the editable model of a streaming media graphic element and converts it to and from its
 * DTO form. StreamingMediaModel groups four parts: normal info, video info, display settings with
 * condition, and graph property. Each part, like the nested StringModel, follows one pattern: a
 * static Load rejects a null DTO, creates the model and fills it in a private LoadCore, and Save
 * writes into a DTO supplied by the caller. A nested part is loaded only when the DTO holds it and
 * saved only when the model holds it. A missing DTO part is created on demand. Enums pass through
 * FromDto and ToDto.
 */
namespace FenviDor.Hmi.Models.Components.Parts.VideoMediaPart
{
    using System;

    using FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty;
    using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
    using FenviDor.Hmi.Components;

    using Torvoto.Annotations;
    using FenviDor.Components.Parts.VideoMediaPart;
    using FenviDor.Components.Parts.SwitchPart;
    using FenviDor.Hmi.Components;
    using FenviDor.Hmi.Components.Parts.VideoMediaPart;
    using FenviDor.Hmi.Models;
    using FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty;
    using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
    using FenviDor.Hmi.Models.Address;
    using FenviDor.Models.HMI;
    using FenviDor.Components.Parts;

    /// <summary>
    /// Top-level model of a streaming media element. Its four parts are independent, and any of
    /// them may be null after Load if the DTO lacked it.
    /// </summary>
    [Serializable]
    public class StreamingMediaModel : ComponentBaseModel
    {
        /// <summary>
        /// get图元类型
        /// </summary>
        public override GraphicType GraphicType
        {
            // The graphic type is constant for this class and does not depend on the loaded data.
            get
            {
                return GraphicTypes.StreamingMedia;
            }
        }

        public override IGraphicPosition Position
        {
            // Position comes from the display settings, so DisplaySettings must be set. If Load
            // received a DTO without display settings, DisplaySettings is null and reading
            // Position throws NullReferenceException.
            get
            {
                return this.DisplaySettings.Position;
            }
        }

        /// <summary>
        /// These parts are plain settable properties. Load sets one only when the DTO holds the
        /// matching part, and Save reads whatever is assigned here at that moment.
        /// </summary>
        public StreamingMediaNormalModel NormalInfo { get; set; }
        public VideoModel VideoInfo { get; set; }
        public DisplaySettingsWithConditionModel DisplaySettings { get; set; }
        public GraphPropertyModel GraphProperty { get; set; }

        /// <summary>
        /// Entry point from a DTO. A null DTO throws ArgumentNullException before any model is
        /// built, and the result is never null.
        /// </summary>
        [NotNull]
        public static StreamingMediaModel Load(StreamingMediaInfoDto streamingMediaInfoDto)
        {
            if (streamingMediaInfoDto == null) throw new ArgumentNullException("streamingMediaInfoDto");
            var model = new StreamingMediaModel ();
            model.LoadCore(streamingMediaInfoDto);
            return model;
        }
        private void LoadCore(StreamingMediaInfoDto streamingMediaInfoDto)
        {
            // Each part is read only when it is present in the DTO, so a missing part leaves the
            // property null rather than holding an empty model.
            if (streamingMediaInfoDto.NormalInfo != null) this.NormalInfo = StreamingMediaNormalModel.Load(streamingMediaInfoDto.NormalInfo);
            if (streamingMediaInfoDto.VideoInfo != null) this.VideoInfo = VideoModel.Load(streamingMediaInfoDto.VideoInfo);
            // Display settings are loaded with false as the second argument; the other parts take
            // the DTO alone.
            if (streamingMediaInfoDto.DisplaySettings != null) this.DisplaySettings = DisplaySettingsWithConditionModel.Load(streamingMediaInfoDto.DisplaySettings, false);
            if (streamingMediaInfoDto.GraphProperty != null) this.GraphProperty = GraphPropertyModel.Load(streamingMediaInfoDto.GraphProperty);
            // The base part of the DTO is read after the four parts.
            base.LoadCore(streamingMediaInfoDto);
        }

        /// <summary>
        /// Writes the model into the given DTO and returns that same instance. A part that is null
        /// in the model leaves the DTO's part as it was. For example, saving into a reused DTO when
        /// this VideoInfo is null keeps the VideoInfo that DTO already held.
        /// </summary>
        public StreamingMediaInfoDto Save(StreamingMediaInfoDto streamingMediaInfoDto)
        {
            if (streamingMediaInfoDto == null) throw new ArgumentNullException("streamingMediaInfoDto");
            // A DTO part is created only when it is missing and the model has data for it. An
            // existing part is reused, and the part's own Save overwrites its fields.
            if (this.NormalInfo != null) { if (streamingMediaInfoDto.NormalInfo == null) { streamingMediaInfoDto.NormalInfo = new StreamingMediaNormalInfoDto(); } this.NormalInfo.Save(streamingMediaInfoDto.NormalInfo); }
            if (this.VideoInfo != null) { if (streamingMediaInfoDto.VideoInfo == null) { streamingMediaInfoDto.VideoInfo = new VideoInfoDto(); } this.VideoInfo.Save(streamingMediaInfoDto.VideoInfo); }
            if (this.DisplaySettings != null) { if (streamingMediaInfoDto.DisplaySettings == null) { streamingMediaInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto(); } this.DisplaySettings.Save(streamingMediaInfoDto.DisplaySettings); }
            if (this.GraphProperty != null) { if (streamingMediaInfoDto.GraphProperty == null) { streamingMediaInfoDto.GraphProperty = new GraphPropertyInfoDto(); } this.GraphProperty.Save(streamingMediaInfoDto.GraphProperty); }
            // Base fields are written after the parts, matching the load order.
            base.Save(streamingMediaInfoDto);
            return streamingMediaInfoDto;
        }
    }

    /// <summary>
    /// Normal settings of the element: format, media source, flags and addresses, with four text
    /// settings held as StringModel.
    /// </summary>
    [Serializable]
    public class StreamingMediaNormalModel : ModelBaseModel
    {
        public StreamingMediaFormat Format { get; set; }
        public bool UseRegisterControl { get; set; }
        public AddressModel RegisterControlAddress { get; set; }
        public MediaSource MediaSource { get; set; }
        /// <summary>
        /// Each StringModel here carries a type, a constant text, a variable address and an enable
        /// flag.
        /// </summary>
        public StringModel URL { get; set; }
        public StringModel IPAddress { get; set; }
        public StringModel Port { get; set; }
        public StringModel FlexServiceNumber { get; set; }
        public AddressModel SwitchAddress { get; set; }
        public bool UseDoubleClickSFS { get; set; }
        public bool UseAddressSFS { get; set; }
        public AddressModel SFSAddress { get; set; }

        [NotNull]
        public static StreamingMediaNormalModel Load(StreamingMediaNormalInfoDto streamingMediaNormalInfoDto)
        {
            if (streamingMediaNormalInfoDto == null) throw new ArgumentNullException("streamingMediaNormalInfoDto");
            var model = new StreamingMediaNormalModel ();
            model.LoadCore(streamingMediaNormalInfoDto);
            return model;
        }
        private void LoadCore(StreamingMediaNormalInfoDto streamingMediaNormalInfoDto)
        {
            // Enum values go through FromDto on load and ToDto on save. Unlike the reference
            // parts, they are always copied, as are the boolean flags.
            this.Format = streamingMediaNormalInfoDto.Format.FromDto();
            this.UseRegisterControl = streamingMediaNormalInfoDto.UseRegisterControl;
            // An address stays null when the DTO has none, even if the matching Use flag is set.
            // The flag and the address are copied independently.
            if (streamingMediaNormalInfoDto.RegisterControlAddress != null) this.RegisterControlAddress = AddressModel.Load(streamingMediaNormalInfoDto.RegisterControlAddress);
            this.MediaSource = streamingMediaNormalInfoDto.MediaSource.FromDto();
            if (streamingMediaNormalInfoDto.URL != null) this.URL = StringModel.Load(streamingMediaNormalInfoDto.URL);
            if (streamingMediaNormalInfoDto.IPAddress != null) this.IPAddress = StringModel.Load(streamingMediaNormalInfoDto.IPAddress);
            if (streamingMediaNormalInfoDto.Port != null) this.Port = StringModel.Load(streamingMediaNormalInfoDto.Port);
            if (streamingMediaNormalInfoDto.FlexServiceNumber != null) this.FlexServiceNumber = StringModel.Load(streamingMediaNormalInfoDto.FlexServiceNumber);
            if (streamingMediaNormalInfoDto.SwitchAddress != null) this.SwitchAddress = AddressModel.Load(streamingMediaNormalInfoDto.SwitchAddress);
            this.UseDoubleClickSFS = streamingMediaNormalInfoDto.UseDoubleClickSFS;
            this.UseAddressSFS = streamingMediaNormalInfoDto.UseAddressSFS;
            if (streamingMediaNormalInfoDto.SFSAddress != null) this.SFSAddress = AddressModel.Load(streamingMediaNormalInfoDto.SFSAddress);
            
        }

        /// <summary>
        /// Flags and enums are overwritten every time. Addresses and text settings are written only
        /// when they are non-null in the model, and the DTO part is created if needed.
        /// </summary>
        public void Save(StreamingMediaNormalInfoDto streamingMediaNormalInfoDto)
        {
            if (streamingMediaNormalInfoDto == null) throw new ArgumentNullException("streamingMediaNormalInfoDto");
            streamingMediaNormalInfoDto.Format = this.Format.ToDto();
            streamingMediaNormalInfoDto.UseRegisterControl = this.UseRegisterControl;
            if (this.RegisterControlAddress != null) { if (streamingMediaNormalInfoDto.RegisterControlAddress == null) { streamingMediaNormalInfoDto.RegisterControlAddress = new AddressInfoDto(); } this.RegisterControlAddress.Save(streamingMediaNormalInfoDto.RegisterControlAddress); }
            streamingMediaNormalInfoDto.MediaSource = this.MediaSource.ToDto();
            if (this.URL != null) { if (streamingMediaNormalInfoDto.URL == null) { streamingMediaNormalInfoDto.URL = new StringInfoDto(); } this.URL.Save(streamingMediaNormalInfoDto.URL); }
            if (this.IPAddress != null) { if (streamingMediaNormalInfoDto.IPAddress == null) { streamingMediaNormalInfoDto.IPAddress = new StringInfoDto(); } this.IPAddress.Save(streamingMediaNormalInfoDto.IPAddress); }
            if (this.Port != null) { if (streamingMediaNormalInfoDto.Port == null) { streamingMediaNormalInfoDto.Port = new StringInfoDto(); } this.Port.Save(streamingMediaNormalInfoDto.Port); }
            if (this.FlexServiceNumber != null) { if (streamingMediaNormalInfoDto.FlexServiceNumber == null) { streamingMediaNormalInfoDto.FlexServiceNumber = new StringInfoDto(); } this.FlexServiceNumber.Save(streamingMediaNormalInfoDto.FlexServiceNumber); }
            if (this.SwitchAddress != null) { if (streamingMediaNormalInfoDto.SwitchAddress == null) { streamingMediaNormalInfoDto.SwitchAddress = new AddressInfoDto(); } this.SwitchAddress.Save(streamingMediaNormalInfoDto.SwitchAddress); }
            streamingMediaNormalInfoDto.UseDoubleClickSFS = this.UseDoubleClickSFS;
            streamingMediaNormalInfoDto.UseAddressSFS = this.UseAddressSFS;
            if (this.SFSAddress != null) { if (streamingMediaNormalInfoDto.SFSAddress == null) { streamingMediaNormalInfoDto.SFSAddress = new AddressInfoDto(); } this.SFSAddress.Save(streamingMediaNormalInfoDto.SFSAddress); }
        }
    }

    /// <summary>
    /// Text setting with a type, a constant, a variable address and an enable flag, loaded and
    /// saved like the other parts.
    /// </summary>
    [Serializable]
    public class StringModel : ModelBaseModel
    {
        public StringInfoType Type { get; set; }
        public string Constant { get; set; }
        public AddressModel Variable { get; set; }
        public bool Enable { get; set; }

        [NotNull]
        public static StringModel Load(StringInfoDto stringInfoDto)
        {
            if (stringInfoDto == null) throw new ArgumentNullException("stringInfoDto");
            var model = new StringModel ();
            model.LoadCore(stringInfoDto);
            return model;
        }
        private void LoadCore(StringInfoDto stringInfoDto)
        {
            this.Type = stringInfoDto.Type.FromDto();
            // The constant string is copied as is and may be null; only Variable is guarded.
            this.Constant = stringInfoDto.Constant;
            if (stringInfoDto.Variable != null) this.Variable = AddressModel.Load(stringInfoDto.Variable);
            this.Enable = stringInfoDto.Enable;
            
        }

        public void Save(StringInfoDto stringInfoDto)
        {
            if (stringInfoDto == null) throw new ArgumentNullException("stringInfoDto");
            stringInfoDto.Type = this.Type.ToDto();
            stringInfoDto.Constant = this.Constant;
            // Variable is the only reference part here; Type, Constant and Enable are written
            // unconditionally.
            if (this.Variable != null) { if (stringInfoDto.Variable == null) { stringInfoDto.Variable = new AddressInfoDto(); } this.Variable.Save(stringInfoDto.Variable); }
            stringInfoDto.Enable = this.Enable;
        }
    }

    /// <summary>
    /// Video settings: a use flag, save area, storage directory, storage-full behaviour, free
    /// storage value, compression ratio and three optional addresses.
    /// </summary>
    [Serializable]
    public class VideoModel : ModelBaseModel
    {
        public bool IsUseVideo { get; set; }
        public VideoSaveAreaType SaveArea { get; set; }
        public AddressModel RecordAndStop { get; set; }
        public string StorageDirectory { get; set; }
        public VideoStorageFullType StorageFull { get; set; }
        public bool IsStorageNotEnoughAlarm { get; set; }
        /// <summary>
        /// Stored as a plain int and copied unchanged in both directions; no range check is made
        /// here.
        /// </summary>
        public int FreeStorage { get; set; }
        public AddressModel NoticeRegister { get; set; }
        public bool IsClearHisRegister { get; set; }
        public AddressModel ClearHisRegister { get; set; }
        public VideoCompressionRatioType CompressionRatio { get; set; }

        [NotNull]
        public static VideoModel Load(VideoInfoDto videoInfoDto)
        {
            if (videoInfoDto == null) throw new ArgumentNullException("videoInfoDto");
            var model = new VideoModel ();
            model.LoadCore(videoInfoDto);
            return model;
        }
        private void LoadCore(VideoInfoDto videoInfoDto)
        {
            this.IsUseVideo = videoInfoDto.IsUseVideo;
            this.SaveArea = videoInfoDto.SaveArea.FromDto();
            // Each of the three addresses is loaded only when present, regardless of IsUseVideo
            // and IsClearHisRegister.
            if (videoInfoDto.RecordAndStop != null) this.RecordAndStop = AddressModel.Load(videoInfoDto.RecordAndStop);
            this.StorageDirectory = videoInfoDto.StorageDirectory;
            this.StorageFull = videoInfoDto.StorageFull.FromDto();
            this.IsStorageNotEnoughAlarm = videoInfoDto.IsStorageNotEnoughAlarm;
            this.FreeStorage = videoInfoDto.FreeStorage;
            if (videoInfoDto.NoticeRegister != null) this.NoticeRegister = AddressModel.Load(videoInfoDto.NoticeRegister);
            this.IsClearHisRegister = videoInfoDto.IsClearHisRegister;
            if (videoInfoDto.ClearHisRegister != null) this.ClearHisRegister = AddressModel.Load(videoInfoDto.ClearHisRegister);
            this.CompressionRatio = videoInfoDto.CompressionRatio.FromDto();
            
        }

        /// <summary>
        /// Writes the same fields that LoadCore reads, in the same order.
        /// </summary>
        public void Save(VideoInfoDto videoInfoDto)
        {
            if (videoInfoDto == null) throw new ArgumentNullException("videoInfoDto");
            videoInfoDto.IsUseVideo = this.IsUseVideo;
            videoInfoDto.SaveArea = this.SaveArea.ToDto();
            if (this.RecordAndStop != null) { if (videoInfoDto.RecordAndStop == null) { videoInfoDto.RecordAndStop = new AddressInfoDto(); } this.RecordAndStop.Save(videoInfoDto.RecordAndStop); }
            videoInfoDto.StorageDirectory = this.StorageDirectory;
            videoInfoDto.StorageFull = this.StorageFull.ToDto();
            videoInfoDto.IsStorageNotEnoughAlarm = this.IsStorageNotEnoughAlarm;
            videoInfoDto.FreeStorage = this.FreeStorage;
            if (this.NoticeRegister != null) { if (videoInfoDto.NoticeRegister == null) { videoInfoDto.NoticeRegister = new AddressInfoDto(); } this.NoticeRegister.Save(videoInfoDto.NoticeRegister); }
            videoInfoDto.IsClearHisRegister = this.IsClearHisRegister;
            if (this.ClearHisRegister != null) { if (videoInfoDto.ClearHisRegister == null) { videoInfoDto.ClearHisRegister = new AddressInfoDto(); } this.ClearHisRegister.Save(videoInfoDto.ClearHisRegister); }
            videoInfoDto.CompressionRatio = this.CompressionRatio.ToDto();
        }
    }
}
