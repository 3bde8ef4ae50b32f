/*
 * Holds the basic camera settings and copies them to and from their transfer object: an on/off
 * address, a video source number, the monitoring system kind, and two option flags that are each
 * paired with an address, plus a double-click flag. Load validates the DTO and then fills a fresh
 * instance through LoadCore. Save writes every field back into a DTO the caller supplies. Plain
 * values and the enum are always copied. Each of the three addresses is copied only when present,
 * and AddressModel's own Load and Save do the conversion.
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
    ///     摄像头基本信息
    /// </summary>
    [Serializable]
    public class CameraNormalModel : ModelBaseModel
    {
        #region 属性

        /// <summary>
        ///     摄像头开关
        /// </summary>
        public AddressModel OpenAndClose { get; set; }

        /// <summary>
        ///     视频来源
        /// </summary>
        public int VideoSource { get; set; }

        /// <summary>
        ///     监控系统
        /// </summary>
        public CameraMonitoringSystemType MonitoringSystem { get; set; }

        /// <summary>
        ///     是否允许用通道切换开关控制监控通道叠加
        /// </summary>
        public bool IsChannelSwitchControl { get; set; }

        /// <summary>
        ///     监控通道
        /// </summary>
        public AddressModel ChannelSwitchControl { get; set; }

        /// <summary>
        ///     是否允许用户双击窗口放大缩小
        /// </summary>
        public bool IsDoubleClickScreen { get; set; }

        /// <summary>
        ///     是否开启位地址控制显示或隐藏组件
        /// </summary>
        public bool IsBitAddressControl { get; set; }

        /// <summary>
        ///     位地址
        /// </summary>
        public AddressModel BitAddressControl { get; set; }

        #endregion

        #region 加载保存

        /// <summary>
        ///     创建新的实例
        /// </summary>
        public CameraNormalModel()
        {
        }

        /// <summary>
        ///     将传输对象加载到当前实例中
        /// </summary>
        /// <param name="cameraNormalInfoDto">Dto实例</param>
        private void LoadCore(CameraNormalInfoDto cameraNormalInfoDto)
        {
            // No null check here, because Load guarantees the DTO. An address missing from the DTO
            // leaves the property null on the new instance.
            if (cameraNormalInfoDto.OpenAndClose != null)
            {
                OpenAndClose = AddressModel.Load(cameraNormalInfoDto.OpenAndClose);
            }
            VideoSource = cameraNormalInfoDto.VideoSource;
            // The monitoring system is not assigned directly. It goes through FromDto, which maps
            // the DTO's representation to CameraMonitoringSystemType; Save uses ToDto for the
            // reverse direction.
            MonitoringSystem = cameraNormalInfoDto.MonitoringSystem.FromDto();
            // The flag and its address are loaded separately and nothing ties them together. The
            // flag can be true while ChannelSwitchControl is null, or false while an address is
            // present, and both states survive a load followed by a save.
            IsChannelSwitchControl = cameraNormalInfoDto.IsChannelSwitchControl;
            if (cameraNormalInfoDto.ChannelSwitchControl != null)
            {
                ChannelSwitchControl = AddressModel.Load(cameraNormalInfoDto.ChannelSwitchControl);
            }
            IsDoubleClickScreen = cameraNormalInfoDto.IsDoubleClickScreen;
            // IsBitAddressControl and BitAddressControl follow the same independent pairing: the
            // flag is always copied, and the address only when the DTO has one.
            IsBitAddressControl = cameraNormalInfoDto.IsBitAddressControl;
            if (cameraNormalInfoDto.BitAddressControl != null)
            {
                BitAddressControl = AddressModel.Load(cameraNormalInfoDto.BitAddressControl);
            }
        }

        /// <summary>
        /// 将当前实例的属性途盖到传输对象中
        /// </summary>
        /// <param name="cameraNormalInfoDto">Dto实例</param>
        /// <exception cref="ArgumentNullException">cameraNormalInfoDto is null.</exception>
        public void Save(CameraNormalInfoDto cameraNormalInfoDto)
        {
            // The argument is checked before any field is touched, so a null DTO causes no partial
            // writes.
            if (cameraNormalInfoDto == null)
            {
                throw new ArgumentNullException(nameof(cameraNormalInfoDto));
            }

            // An existing address DTO is reused and overwritten through AddressModel.Save, and a
            // fresh AddressInfoDto is created only when the slot is empty. A null model address
            // leaves whatever address the DTO already held in place, so clearing it on the model
            // does not clear it in a reused DTO.
            if (OpenAndClose !=null)
            {
                if (cameraNormalInfoDto.OpenAndClose == null)
                {
                    cameraNormalInfoDto.OpenAndClose = new AddressInfoDto();
                }
                OpenAndClose.Save(cameraNormalInfoDto.OpenAndClose);
            }
            // Scalar values and the converted enum are written unconditionally, overwriting the
            // DTO's previous values.
            cameraNormalInfoDto.VideoSource = VideoSource;
            cameraNormalInfoDto.MonitoringSystem = MonitoringSystem.ToDto();
            cameraNormalInfoDto.IsChannelSwitchControl = IsChannelSwitchControl;
            if (ChannelSwitchControl != null)
            {
                if (cameraNormalInfoDto.ChannelSwitchControl == null)
                {
                    cameraNormalInfoDto.ChannelSwitchControl = new AddressInfoDto();
                }
                ChannelSwitchControl.Save(cameraNormalInfoDto.ChannelSwitchControl);
            }
            cameraNormalInfoDto.IsDoubleClickScreen = IsDoubleClickScreen;
            cameraNormalInfoDto.IsBitAddressControl = IsBitAddressControl;
            if (BitAddressControl != null)
            {
                if (cameraNormalInfoDto.BitAddressControl == null)
                {
                    cameraNormalInfoDto.BitAddressControl = new AddressInfoDto();
                }
                BitAddressControl.Save(cameraNormalInfoDto.BitAddressControl);
            }
        }

        /// <summary>
        ///     从传输对象创建一个新的Model对象
        /// </summary>
        /// <param name="cameraNormalInfoDto">The camera normal information data transmission.</param>
        /// <returns>A new Model object.</returns>
        /// <exception cref="ArgumentNullException">cameraNormalInfoDto is null.</exception>
        [NotNull]
        public static CameraNormalModel Load(CameraNormalInfoDto cameraNormalInfoDto)
        {
            if (cameraNormalInfoDto == null)
            {
                throw new ArgumentNullException(nameof(cameraNormalInfoDto));
            }
            // Load is the only path into LoadCore shown here. A null DTO throws
            // ArgumentNullException before an instance is created.
            var model = new CameraNormalModel();
            model.LoadCore(cameraNormalInfoDto);
            return model;
        }

        #endregion
    }
}
