/*
 * Models a media player part. MediaPlayerNormalData keeps a background color and three address
 * children: a path address, a control address, and a status address that is used only while
 * UseStatus is set. It converts them to and from MediaPlayerNoramlDto. MediaPlayerModel combines
 * those settings with condition-based display settings as a graphic component. Load fills each
 * section only when the DTO carries it and then lets the base class load its shared fields. Save
 * writes into the DTO it is given and returns that same instance. Position is read from
 * DisplaySettings, so DisplaySettings must be present before Position is used.
 */
using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.MediaPlayerPart;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.MediaPlayerPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;

namespace FenviDor.Hmi.Models.Components.Parts.MediaPlayerPart
{
    [Serializable]
    public class MediaPlayerNormalData : ReversableBusinessBase<MediaPlayerNormalData>, IMediaPlayerNormalModel
    {
        #region 属性

        #region BackgroundColor

        /// <summary>
        /// Stored as given; this class does not parse or check the color string.
        /// </summary>
        public static readonly PropertyInfo<String> BackgroundColorProperty
            = RegisterProperty<String>(c => c.BackgroundColor);

        public String BackgroundColor
        {
            get { return GetProperty(BackgroundColorProperty); }
            set { SetProperty(BackgroundColorProperty, value); }
        }

        #endregion

        #region PathAddress

        /// <summary>
        /// Registered as a CSLA child, so edits inside the address count toward this object's dirty
        /// state and undo.
        /// </summary>
        public static readonly PropertyInfo<AddressData> PathAddressProperty
            = RegisterProperty<AddressData>(c => c.PathAddress, RelationshipTypes.Child);

        [NotNull]
        public AddressData PathAddress
        {
            get { return GetProperty(PathAddressProperty); }
            set { SetProperty(PathAddressProperty, value); }
        }

        #endregion

        #region ControlAddress

        public static readonly PropertyInfo<AddressData> ControlAddressProperty
            = RegisterProperty<AddressData>(c => c.ControlAddress, RelationshipTypes.Child);

        [NotNull]
        public AddressData ControlAddress
        {
            get { return GetProperty(ControlAddressProperty); }
            set { SetProperty(ControlAddressProperty, value); }
        }

        #endregion

        #region UseStatus

        public static readonly PropertyInfo<Boolean> UseStatusProperty
            = RegisterProperty<Boolean>(c => c.UseStatus);

        public Boolean UseStatus
        {
            get { return GetProperty(UseStatusProperty); }
            set { SetProperty(UseStatusProperty, value); }
        }

        #endregion

        #region StatusAddress

        public static readonly PropertyInfo<AddressData> StatusAddressProperty
            = RegisterProperty<AddressData>(c => c.StatusAddress, RelationshipTypes.Child);

        /// <summary>
        /// Null unless it was loaded from a DTO whose UseStatus was true, or assigned directly.
        /// </summary>
        [CanBeNull]
        public AddressData StatusAddress
        {
            get { return GetProperty(StatusAddressProperty); }
            set { SetProperty(StatusAddressProperty, value); }
        }

        #endregion

        /// <summary>
        /// Explicit interface members that expose each AddressData child as INewAddress for code
        /// written against IMediaPlayerNormalModel.
        /// </summary>
        INewAddress IMediaPlayerNormalModel.PathAddress
        {
            get { return PathAddress; }
        }

        INewAddress IMediaPlayerNormalModel.ControlAddress
        {
            get { return ControlAddress; }
        }

        INewAddress IMediaPlayerNormalModel.StatusAddress
        {
            get { return StatusAddress; }
        }

        #endregion

        #region 构造方法

        public MediaPlayerNormalData() { }

        /// <summary>
        /// Builds new AddressData children from the DTO's addresses rather than keeping the DTO
        /// objects.
        /// </summary>
        public MediaPlayerNormalData([NotNull] MediaPlayerNoramlDto dto)
        {
            if (dto == null)
                throw new ArgumentNullException("dto");
            using (BypassPropertyChecks)
            {
                this.BackgroundColor = dto.BackgroundColor;
                this.PathAddress = new AddressData(dto.PathAddress);
                this.ControlAddress = new AddressData(dto.ControlAddress);
                this.UseStatus = dto.UseStatus;
                // A status address in the DTO is dropped when UseStatus is false, so a load and
                // save cycle then writes no status address.
                if (dto.UseStatus)
                    this.StatusAddress = new AddressData(dto.StatusAddress);
            }
        }

        #endregion

        [NotNull]
        public MediaPlayerNoramlDto SaveTo()
        {
            var dto = new MediaPlayerNoramlDto
            {
                BackgroundColor = this.BackgroundColor,
                PathAddress = this.PathAddress.SaveTo(),
                ControlAddress = this.ControlAddress.SaveTo(),
                UseStatus = this.UseStatus
            };
            // The null-conditional call writes null when UseStatus is true but no status address
            // was ever set, instead of throwing.
            if (this.UseStatus)
                dto.StatusAddress = this.StatusAddress?.SaveTo();
            return dto;
        }
    }

    /// <summary>
    /// NormalSettings and DisplaySettings are plain auto-properties, not CSLA managed properties,
    /// so they take no part in CSLA child tracking.
    /// </summary>
    [Serializable]
    public class MediaPlayerModel : ComponentBaseModel, IMediaPlayerModel
    {
        #region 属性

        public MediaPlayerNormalData NormalSettings { get; set; }

        public DisplaySettingsWithConditionModel DisplaySettings { get; set; }

        #endregion

        #region 加载&保存

        /// <summary>
        /// Factory method; callers get a model only through this method, which loads it from a
        /// non-null DTO.
        /// </summary>
        public static MediaPlayerModel Load(MediaPlayerDto mediaPlayerDto)
        {
            if (mediaPlayerDto == null)
                throw new ArgumentNullException("mediaPlayerDto");
            var result = new MediaPlayerModel();
            result.LoadCore(mediaPlayerDto);
            return result;
        }

        /// <summary>
        /// A section missing from the DTO leaves the matching property null.
        /// </summary>
        private void LoadCore(MediaPlayerDto mediaPlayerDto)
        {
            if (mediaPlayerDto.NormalSettings != null)
                this.NormalSettings = new MediaPlayerNormalData(mediaPlayerDto.NormalSettings);
            if (mediaPlayerDto.DisplaySettings != null)
                this.DisplaySettings = DisplaySettingsWithConditionModel.Load(mediaPlayerDto.DisplaySettings, false);
            // The base class loads its shared component fields after this type's own sections are
            // set.
            base.LoadCore(mediaPlayerDto);
        }

        /// <summary>
        /// Mutates the passed DTO and returns it, so the caller's object and the return value are
        /// the same instance.
        /// </summary>
        public MediaPlayerDto Save(MediaPlayerDto mediaPlayerDto)
        {
            if (this.DisplaySettings != null)
            {
                // Creates the display settings section only when it is absent, so an existing
                // section is saved into rather than replaced.
                if (mediaPlayerDto.DisplaySettings == null)
                    mediaPlayerDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
                this.DisplaySettings.Save(mediaPlayerDto.DisplaySettings);
            }
            // Unlike DisplaySettings, NormalSettings is saved without a null check, so it must be
            // loaded or assigned before Save is called.
            mediaPlayerDto.NormalSettings = this.NormalSettings.SaveTo();
            base.Save(mediaPlayerDto);
            return mediaPlayerDto;
        }

        #endregion

        public override GraphicType GraphicType
        {
            get { return GraphicTypes.MediaPlayer; }
        }

        /// <summary>
        /// No value of its own; it reads DisplaySettings.Position on each access.
        /// </summary>
        public override IGraphicPosition Position
        {
            get { return this.DisplaySettings.Position; }
        }

        #region 接口实现

        IMediaPlayerNormalModel IMediaPlayerModel.NormalSettings
        {
            get { return NormalSettings; }
        }

        #endregion

        IDisplaySettingsWithConditionModel IMediaPlayerModel.DisplaySettings
        {
            get { return DisplaySettings; }
        }
    }
}
