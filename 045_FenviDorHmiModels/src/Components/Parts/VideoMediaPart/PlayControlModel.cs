/*
 * Holds the playback logic of a media player and copies it to and from its transfer object. It
 * covers repeat behavior, autoplay, the built-in button and time display, register-driven play
 * position, current and remaining time outputs, jumping to a time, and fullscreen. Most options
 * are a boolean switch paired with an AddressModel. The two enums, RepeatMode and DisplayTimeMode,
 * are mapped through FromDto and ToDto. Load validates the DTO and fills a fresh instance through
 * LoadCore. Save writes back into a DTO the caller supplies, field by field, in the same order as
 * the load.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts.VideoMediaPart;
using FenviDor.Hmi.Components.Parts.VideoMediaPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Components.Parts.VideoMediaPart
{
    /// <summary>
    ///     多媒体播放逻辑
    /// </summary>
    [Serializable]
    public class PlayControlModel : ModelBaseModel
    {
        #region 属性

        /// <summary>
        ///     重复方式
        /// </summary>
        public MediaPlayerRepeatMode RepeatMode { get; set; }

        /// <summary>
        ///     所有媒体文件播放完之后安全退出
        /// </summary>
        public bool StopAfterPlayedAll { get; set; }

        /// <summary>
        ///     从寄存器获取重复方式
        /// </summary>
        public bool RepeatModeFromRegister { get; set; }

        /// <summary>
        ///     重复方式控制位地址
        /// </summary>
        public AddressModel RepeatModeControlBitAddress { get; set; }

        /// <summary>
        ///     窗口打开时自动播放
        /// </summary>
        public bool StartPlayingWhenWindowOpened { get; set; }

        /// <summary>
        ///     使用内建的播放按钮
        /// </summary>
        public bool UseBuiltinPlayButton { get; set; }

        /// <summary>
        ///     显示时间
        /// </summary>
        public bool DisplayTime { get; set; }

        /// <summary>
        ///     时间显示方式
        /// </summary>
        public DisplayTimeMode DisplayTimeMode { get; set; }

        /// <summary>
        ///     用寄存器值控制播放器
        /// </summary>
        public bool ControlPlayerUsingRegister { get; set; }

        /// <summary>
        ///     使用寄存器值控制播放进度
        /// </summary>
        public bool UsePlayControl { get; set; }

        /// <summary>
        ///     播放进度地址
        /// </summary>
        public AddressModel PlayControlAddress { get; set; }

        /// <summary>
        ///     启用当前时间值输出
        /// </summary>
        public bool UsePlayTime { get; set; }

        /// <summary>
        ///     当前时间输出地址
        /// </summary>
        public AddressModel PlayTimeAddress { get; set; }

        /// <summary>
        ///     启用剩余时间值输出
        /// </summary>
        public bool UseRemainingTime { get; set; }

        /// <summary>
        ///     剩余时间值输出地址
        /// </summary>
        public AddressModel RemainingTimeAddress { get; set; }

        /// <summary>
        ///     启用跳转到指定时间
        /// </summary>
        public bool UseJumpToTime { get; set; }

        /// <summary>
        ///     跳转到指定时间控制地址
        /// </summary>
        public AddressModel JumpToTimeAddress { get; set; }

        /// <summary>
        ///     双击切换全屏
        /// </summary>
        public bool ToggleFullscreenByDoubleClick { get; set; }

        /// <summary>
        ///     用寄存器控制全屏
        /// </summary>
        public bool ToggleFullscreenByRegister { get; set; }

        /// <summary>
        ///     寄存器控制全屏地址
        /// </summary>
        public AddressModel FullscreenControlBitAddress { get; set; }

        #endregion

        #region 加载保存

        /// <summary>
        ///     创建新的实例
        /// </summary>
        public PlayControlModel()
        {
        }

        /// <summary>
        ///     将传输对象加载到当前实例中
        /// </summary>
        /// <param name="playControlInfoDto">Dto实例</param>
        private void LoadCore(PlayControlInfoDto playControlInfoDto)
        {
            // LoadCore trusts Load to have rejected a null DTO. The repeat mode is converted from
            // the DTO's representation by FromDto rather than assigned directly.
            RepeatMode = playControlInfoDto.RepeatMode.FromDto();
            StopAfterPlayedAll = playControlInfoDto.StopAfterPlayedAll;
            // The switch and its control address are kept separately. RepeatModeFromRegister can
            // be true while RepeatModeControlBitAddress stays null when the DTO carries no
            // address, and nothing here reconciles the two.
            RepeatModeFromRegister = playControlInfoDto.RepeatModeFromRegister;
            if (playControlInfoDto.RepeatModeControlBitAddress != null)
            {
                RepeatModeControlBitAddress = AddressModel.Load(playControlInfoDto.RepeatModeControlBitAddress);
            }
            StartPlayingWhenWindowOpened = playControlInfoDto.StartPlayingWhenWindowOpened;
            UseBuiltinPlayButton = playControlInfoDto.UseBuiltinPlayButton;
            DisplayTime = playControlInfoDto.DisplayTime;
            // Like RepeatMode, the time display mode goes through FromDto. It is loaded whether
            // DisplayTime is on or off, so a mode chosen while the display is off is kept.
            DisplayTimeMode = playControlInfoDto.DisplayTimeMode.FromDto();
            // ControlPlayerUsingRegister has no address of its own in this model. The register
            // addresses that follow each come with their own enabling flag.
            ControlPlayerUsingRegister = playControlInfoDto.ControlPlayerUsingRegister;
            UsePlayControl = playControlInfoDto.UsePlayControl;
            // Each of the five addresses from here on is loaded only when present, and an absent
            // one leaves its property null. So PlayTimeAddress, for example, can be null even when
            // UsePlayTime is true.
            if (playControlInfoDto.PlayControlAddress != null)
            {
                PlayControlAddress = AddressModel.Load(playControlInfoDto.PlayControlAddress);
            }
            UsePlayTime = playControlInfoDto.UsePlayTime;
            if (playControlInfoDto.PlayTimeAddress != null)
            {
                PlayTimeAddress = AddressModel.Load(playControlInfoDto.PlayTimeAddress);
            }
            UseRemainingTime = playControlInfoDto.UseRemainingTime;
            if (playControlInfoDto.RemainingTimeAddress != null)
            {
                RemainingTimeAddress = AddressModel.Load(playControlInfoDto.RemainingTimeAddress);
            }
            UseJumpToTime = playControlInfoDto.UseJumpToTime;
            if (playControlInfoDto.JumpToTimeAddress != null)
            {
                JumpToTimeAddress = AddressModel.Load(playControlInfoDto.JumpToTimeAddress);
            }
            // The double-click and register fullscreen toggles are independent flags, and both can
            // be true at once.
            ToggleFullscreenByDoubleClick = playControlInfoDto.ToggleFullscreenByDoubleClick;
            ToggleFullscreenByRegister = playControlInfoDto.ToggleFullscreenByRegister;
            if (playControlInfoDto.FullscreenControlBitAddress != null)
            {
                FullscreenControlBitAddress = AddressModel.Load(playControlInfoDto.FullscreenControlBitAddress);
            }
        }

        /// <summary>
        /// 将当前实例的属性途盖到传输对象中
        /// </summary>
        /// <param name="playControlInfoDto">Dto实例</param>
        /// <exception cref="ArgumentNullException">playControlInfoDto is null.</exception>
        public void Save(PlayControlInfoDto playControlInfoDto)
        {
            // A null argument throws before any field is written, so the DTO is never left half
            // updated by this check.
            if (playControlInfoDto == null)
            {
                throw new ArgumentNullException(nameof(playControlInfoDto));
            }

            // Enums are converted back with ToDto, mirroring the FromDto calls in LoadCore.
            playControlInfoDto.RepeatMode = RepeatMode.ToDto();
            playControlInfoDto.StopAfterPlayedAll = StopAfterPlayedAll;
            playControlInfoDto.RepeatModeFromRegister = RepeatModeFromRegister;
            // Every address in Save follows one rule. An existing address DTO is reused and
            // overwritten through AddressModel.Save, and a new AddressInfoDto is created only when
            // the slot is empty. A null model address leaves the DTO's old address in place. So
            // setting RepeatModeControlBitAddress to null on the model and saving over the
            // previous DTO does not remove the saved address.
            if (RepeatModeControlBitAddress != null)
            {
                if (playControlInfoDto.RepeatModeControlBitAddress == null)
                {
                    playControlInfoDto.RepeatModeControlBitAddress = new AddressInfoDto();
                }
                RepeatModeControlBitAddress.Save(playControlInfoDto.RepeatModeControlBitAddress);
            }
            // Boolean and enum fields are written unconditionally, overwriting whatever the DTO
            // held before.
            playControlInfoDto.StartPlayingWhenWindowOpened = StartPlayingWhenWindowOpened;
            playControlInfoDto.UseBuiltinPlayButton = UseBuiltinPlayButton;
            playControlInfoDto.DisplayTime = DisplayTime;
            playControlInfoDto.DisplayTimeMode = DisplayTimeMode.ToDto();
            playControlInfoDto.ControlPlayerUsingRegister = ControlPlayerUsingRegister;
            playControlInfoDto.UsePlayControl = UsePlayControl;
            if (PlayControlAddress != null)
            {
                if (playControlInfoDto.PlayControlAddress == null)
                {
                    playControlInfoDto.PlayControlAddress = new AddressInfoDto();
                }
                PlayControlAddress.Save(playControlInfoDto.PlayControlAddress);
            }
            playControlInfoDto.UsePlayTime = UsePlayTime;
            if (PlayTimeAddress != null)
            {
                if (playControlInfoDto.PlayTimeAddress == null)
                {
                    playControlInfoDto.PlayTimeAddress = new AddressInfoDto();
                }
                PlayTimeAddress.Save(playControlInfoDto.PlayTimeAddress);
            }
            playControlInfoDto.UseRemainingTime = UseRemainingTime;
            if (RemainingTimeAddress != null)
            {
                if (playControlInfoDto.RemainingTimeAddress == null)
                {
                    playControlInfoDto.RemainingTimeAddress = new AddressInfoDto();
                }
                RemainingTimeAddress.Save(playControlInfoDto.RemainingTimeAddress);
            }
            playControlInfoDto.UseJumpToTime = UseJumpToTime;
            if (JumpToTimeAddress != null)
            {
                if (playControlInfoDto.JumpToTimeAddress == null)
                {
                    playControlInfoDto.JumpToTimeAddress = new AddressInfoDto();
                }
                JumpToTimeAddress.Save(playControlInfoDto.JumpToTimeAddress);
            }
            playControlInfoDto.ToggleFullscreenByDoubleClick = ToggleFullscreenByDoubleClick;
            playControlInfoDto.ToggleFullscreenByRegister = ToggleFullscreenByRegister;
            if (FullscreenControlBitAddress != null)
            {
                if (playControlInfoDto.FullscreenControlBitAddress == null)
                {
                    playControlInfoDto.FullscreenControlBitAddress = new AddressInfoDto();
                }
                FullscreenControlBitAddress.Save(playControlInfoDto.FullscreenControlBitAddress);
            }
        }

        /// <summary>
        ///     从传输对象创建一个新的Model对象
        /// </summary>
        /// <param name="playControlInfoDto">The play control information data transmission.</param>
        /// <returns>A new Model object.</returns>
        /// <exception cref="ArgumentNullException">playControlInfoDto is null.</exception>
        [NotNull]
        public static PlayControlModel Load(PlayControlInfoDto playControlInfoDto)
        {
            if (playControlInfoDto == null)
            {
                throw new ArgumentNullException(nameof(playControlInfoDto));
            }
            // The fresh instance starts with every flag false, every address null and each enum at
            // its default value. LoadCore then copies whatever the DTO holds.
            var model = new PlayControlModel();
            model.LoadCore(playControlInfoDto);
            return model;
        }

        #endregion
    }
}
