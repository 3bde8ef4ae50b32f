/*
 * Holds the settings of one XY chart channel: the X address and optional Y address, the data type,
 * dot and line drawing options, projection flags, and the X and Y range values. Load builds an
 * instance from ChannelSettingInfoDto, and Save writes it back into a DTO that the caller
 * supplies. Enums are converted with FromDto and ToDto, and nested addresses and numbers with
 * their own Load and Save. The explicit IChannelSettingModel members expose the same objects
 * through interface types, which is how ChannelSettingAddressProvider and
 * ChannelSettingLocationManager read them.
 */
using System;
using FenviDor.Components.Parts.XYChartPart;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.XYChartPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Number;
using FenviDor.Hmi.Number;
using FenviDor.Models.HMI;
using FenviDor.Hmi.Models;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Models.Components.Parts.XYChartPart.Channel.ChannelSetting
{
    /// <summary>
    /// <see cref="IChannelSettingModel"/>の実装です。
    /// </summary>
    [Serializable]
    public class ChannelSettingModel : ModelBaseModel, IChannelSettingModel
    {
        /// <inheritdoc />
        public int ChannelNumber { get; set; }

        /// <inheritdoc />
        public AddressModel XAddress { get; set; }

        /// <inheritdoc />
        public AddressData XNewAddress { get; set; }

        /// <inheritdoc />
        public bool UseYAddress { get; set; }

        /// <inheritdoc />
        public AddressModel YAddress { get; set; }

        /// <inheritdoc />
        public AddressData YNewAddress { get; set; }

        /// <inheritdoc />
        public DataType DataType { get; set; }

        /// <inheritdoc />
        public string Remark { get; set; }

        /// <inheritdoc />
        public bool UseDotMark { get; set; }

        /// <inheritdoc />
        public string DotColor { get; set; }

        /// <inheritdoc />
        public double DotSize { get; set; }

        /// <inheritdoc />
        public PointType DotType { get; set; }

        /// <inheritdoc />
        public bool UseDrawLine { get; set; }

        /// <inheritdoc />
        public string LineColor { get; set; }

        /// <inheritdoc />
        public double LineWidth { get; set; }

        /// <inheritdoc />
        public DashStyleType LineDashStyle { get; set; }

        /// <inheritdoc />
        public bool UseXProjection { get; set; }

        /// <inheritdoc />
        public bool UseYProjection { get; set; }

        /// <inheritdoc />
        public NumberModel XMinimum { get; set; }

        /// <inheritdoc />
        public NumberModel XMaximum { get; set; }

        /// <inheritdoc />
        public NumberModel YMinimum { get; set; }

        /// <inheritdoc />
        public NumberModel YMaximum { get; set; }

        /// <summary>
        /// These return the same objects as the public properties, typed as IWritableAddress and
        /// INumberModel. A null public property gives null here too.
        /// </summary>
        IWritableAddress IChannelSettingModel.XAddress { get { return XAddress; } }
        IWritableAddress IChannelSettingModel.YAddress { get { return YAddress; } }
        INumberModel IChannelSettingModel.XMinimum { get { return XMinimum; } }
        INumberModel IChannelSettingModel.XMaximum { get { return XMaximum; } }
        INumberModel IChannelSettingModel.YMinimum { get { return YMinimum; } }
        INumberModel IChannelSettingModel.YMaximum { get { return YMaximum; } }

        /// <summary>
        /// <see cref="ChannelSettingModel"/>クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="channelSettingInfoDto">対象DTOクラスです。</param>
        [NotNull]
        public static ChannelSettingModel Load(ChannelSettingInfoDto channelSettingInfoDto)
        {
            if (channelSettingInfoDto == null)
                throw new ArgumentNullException("channelSettingInfoDto");
            ChannelSettingModel channelSettingModel = new ChannelSettingModel();
            // LoadCore fills a new instance, so any member skipped because the DTO holds null
            // stays null.
            channelSettingModel.LoadCore(channelSettingInfoDto);
            return channelSettingModel;
        }

        private void LoadCore(ChannelSettingInfoDto channelSettingInfoDto)
        {
            ChannelNumber = channelSettingInfoDto.ChannelNumber;
            // XAddress and XNewAddress are built from the same DTO address and set together. When
            // the DTO address is null, both stay null.
            if (channelSettingInfoDto.XAddress != null)
            {
                XAddress = AddressModel.Load(channelSettingInfoDto.XAddress);
                XNewAddress = new AddressData(channelSettingInfoDto.XAddress.ToNewAddress());
            }
            UseYAddress = channelSettingInfoDto.UseYAddress;
            // The Y address is loaded whenever the DTO has one, whatever UseYAddress says. The
            // address provider and the location manager check the flag later.
            if (channelSettingInfoDto.YAddress != null)
            {
                YAddress = AddressModel.Load(channelSettingInfoDto.YAddress);
                YNewAddress = new AddressData(channelSettingInfoDto.YAddress.ToNewAddress());
            }
            // DataType, DotType and LineDashStyle pass through FromDto. The colors are copied as
            // strings without any check.
            this.DataType = channelSettingInfoDto.DataType.FromDto();
            Remark = channelSettingInfoDto.Remark;
            UseDotMark = channelSettingInfoDto.UseDotMark;
            DotColor = channelSettingInfoDto.DotColor;
            DotSize = channelSettingInfoDto.DotSize;
            DotType = channelSettingInfoDto.DotType.FromDto();
            UseDrawLine = channelSettingInfoDto.UseDrawLine;
            LineColor = channelSettingInfoDto.LineColor;
            LineWidth = channelSettingInfoDto.LineWidth;
            LineDashStyle = channelSettingInfoDto.LineDashStyle.FromDto();
            UseXProjection = channelSettingInfoDto.UseXProjection;
            UseYProjection = channelSettingInfoDto.UseYProjection;
            // Each range value is loaded only when it is present, so a DTO without YMaximum, for
            // example, leaves YMaximum null.
            if (channelSettingInfoDto.XMinimum != null)
                XMinimum = NumberModel.Load(channelSettingInfoDto.XMinimum);
            if (channelSettingInfoDto.XMaximum != null)
                XMaximum = NumberModel.Load(channelSettingInfoDto.XMaximum);
            if (channelSettingInfoDto.YMinimum != null)
                YMinimum = NumberModel.Load(channelSettingInfoDto.YMinimum);
            if (channelSettingInfoDto.YMaximum != null)
                YMaximum = NumberModel.Load(channelSettingInfoDto.YMaximum);
        }

        /// <summary>
        /// 現在のインスタンスを指定したDTOに保存します。
        /// </summary>
        /// <param name="channelSettingInfoDto">対象DTOクラスです。</param>
        public void Save(ChannelSettingInfoDto channelSettingInfoDto)
        {
            if (channelSettingInfoDto == null)
                throw new ArgumentNullException("channelSettingInfoDto");
            channelSettingInfoDto.ChannelNumber = ChannelNumber;
            // A nested DTO object is reused when present and created only when missing, then
            // filled in place by the model's Save.
            if (XAddress != null)
            {
                if (channelSettingInfoDto.XAddress == null)
                    channelSettingInfoDto.XAddress = new AddressInfoDto();
                XAddress.Save(channelSettingInfoDto.XAddress);
            }
            // Only XAddress and YAddress are written. XNewAddress and YNewAddress are derived
            // again from the DTO addresses on the next Load.
            channelSettingInfoDto.UseYAddress = UseYAddress;
            if (YAddress != null)
            {
                if (channelSettingInfoDto.YAddress == null)
                    channelSettingInfoDto.YAddress = new AddressInfoDto();
                YAddress.Save(channelSettingInfoDto.YAddress);
            }
            channelSettingInfoDto.DataType = this.DataType.ToDto();
            channelSettingInfoDto.Remark = Remark;
            channelSettingInfoDto.UseDotMark = UseDotMark;
            channelSettingInfoDto.DotColor = DotColor;
            channelSettingInfoDto.DotSize = DotSize;
            channelSettingInfoDto.DotType = DotType.ToDto();
            channelSettingInfoDto.UseDrawLine = UseDrawLine;
            channelSettingInfoDto.LineColor = LineColor;
            channelSettingInfoDto.LineWidth = LineWidth;
            channelSettingInfoDto.LineDashStyle = LineDashStyle.ToDto();
            channelSettingInfoDto.UseXProjection = UseXProjection;
            channelSettingInfoDto.UseYProjection = UseYProjection;
            // A null range value leaves the DTO's matching member as it was rather than clearing
            // it, so an older DTO value remains after the save.
            if (XMinimum != null)
            {
                if (channelSettingInfoDto.XMinimum == null)
                    channelSettingInfoDto.XMinimum = new NumberInfoDto();
                XMinimum.Save(channelSettingInfoDto.XMinimum);
            }
            if (XMaximum != null)
            {
                if (channelSettingInfoDto.XMaximum == null)
                    channelSettingInfoDto.XMaximum = new NumberInfoDto();
                XMaximum.Save(channelSettingInfoDto.XMaximum);
            }
            if (YMinimum != null)
            {
                if (channelSettingInfoDto.YMinimum == null)
                    channelSettingInfoDto.YMinimum = new NumberInfoDto();
                YMinimum.Save(channelSettingInfoDto.YMinimum);
            }
            if (YMaximum != null)
            {
                if (channelSettingInfoDto.YMaximum == null)
                    channelSettingInfoDto.YMaximum = new NumberInfoDto();
                YMaximum.Save(channelSettingInfoDto.YMaximum);
            }
        }
    }
}
