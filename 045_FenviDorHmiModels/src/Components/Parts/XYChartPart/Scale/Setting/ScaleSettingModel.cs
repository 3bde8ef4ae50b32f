/*
 * Holds the scale settings of one chart axis: tick counts and lengths, colors, line style, number
 * format, font, the value setting mode with its channel limits, and the two numbers that supply
 * the current minimum and maximum. Load builds a new model from a ScaleSettingInfoDto, and Save
 * writes the model back into a DTO field by field. Both convert the dash style, mode, number types
 * and data type with FromDto and ToDto. The nested font and the two numbers are loaded and saved
 * through their own models, and each is skipped when absent.
 */
using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Parts.XYChartPart;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi.Components.Parts.XYChartPart;
using FenviDor.Hmi.Models.Number;
using FenviDor.Hmi.Number;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Components.Parts.XYChartPart.Scale.Setting
{
    /// <summary>
    /// 曲线对应的标度设置中，X轴或Y轴的标度信息
    /// </summary>
    [Serializable]
    public class ScaleSettingModel : ModelBaseModel
                        , IScaleSettingModel

    {
        #region Properties
        
        /// <summary>
        /// 使用窗体设置
        /// </summary>
        public bool UseSetting
        {
            // These are plain auto-properties, and the setters here run no checks.
            get;
            set;
        }

        /// <summary>
        /// 主刻度分割数
        /// </summary>
        public double MainScaleDivNumber
        {
            get;
            set;
        }

        /// <summary>
        /// 主刻度长度
        /// </summary>
        public double MainScaleLength
        {
            get;
            set;
        }

        /// <summary>
        /// 副刻度分割数
        /// </summary>
        public double SecScaleDivNumber
        {
            get;
            set;
        }


        /// <summary>
        /// 副刻度长度
        /// </summary>
        public double SecScaleLength
        {
            get;
            set;
        }

        /// <summary>
        /// 标尺颜色
        /// </summary>
        public string ScaleColor
        {
            get;
            set;
        }

        /// <summary>
        /// 使用副刻度
        /// </summary>
        public bool UseSecScale
        {
            get;
            set;
        }

        /// <summary>
        /// 使用网格
        /// </summary>
        public bool UseGrid
        {
            get;
            set;
        }

        /// <summary>
        /// 线条颜色
        /// </summary>
        public string LineColor
        {
            get;
            set;
        }

        /// <summary>
        /// 线宽
        /// </summary>
        public double LineWidth
        {
            get;
            set;
        }

        /// <summary>
        /// 线样式
        /// </summary>
        public DashStyleType LineDashStyle
        {
            get;
            set;
        }

        /// <summary>
        /// 使用单位
        /// </summary>
        public bool UseMark
        {
            get;
            set;
        }

        /// <summary>
        /// 整数位数
        /// </summary>
        public double IntergerDigits
        {
            get;
            // IntergerDigits and DecimalDigits are doubles that Load and Save copy unchanged, with
            // no range check in this class.
            set;
        }

        /// <summary>
        /// 小数位数
        /// </summary>
        public double DecimalDigits
        {
            get;
            set;
        }

        /// <summary>
        /// 字体
        /// </summary>
        public FontModel Font
        {
            get;
            set;
        }
        /// <summary>
        /// 设置模式
        /// </summary>
        public ValueSettingMode ValueSettingMode
        {
            // Only the Current mode lets ScaleSettingAddressProvider and
            // ScaleSettingLocationManager reach CurrentMinimum and CurrentMaximum. In other modes
            // those two numbers are still stored and saved but yield no addresses.
            get;
            set;
        }

        /// <summary>
        /// 参考通道索引
        /// </summary>
        public int ReferenceChannelIndex
        {
            get;
            // The index is copied as is; nothing in this class checks it against a channel count.
            set;
        }

        /// <summary>
        /// 通道最大值
        /// </summary>
        public double ChannelMaxValue
        {
            get;
            set;
        }

        /// <summary>
        /// 通道最大值类型
        /// </summary>
        public NumberType ChannelMaxValueType
        {
            get;
            set;
        }

        /// <summary>
        /// 通道数据类型
        /// </summary>
        public DataType ChannelDataType
        {
            get;
            set;
        }

        /// <summary>
        /// 通道最小值
        /// </summary>
        public double ChannelMinValue
        {
            get;
            set;
        }

        /// <summary>
        /// 通道最小值类型
        /// </summary>
        public NumberType ChannelMinValueType
        {
            get;
            set;
        }

        /// <summary>
        /// 最小值当前值地址
        /// </summary>
        public NumberModel CurrentMinimum
        {
            // This stays null after Load when the DTO has no CurrentMinimum, and Save then leaves
            // the DTO's field alone.
            get;
            set;
        }

        /// <summary>
        /// 最大值当前值地址
        /// </summary>
        public NumberModel CurrentMaximum
        {
            get;
            set;
        }

        /// <summary>
        /// The explicit interface members return the same NumberModel instances as the public
        /// properties, typed as INumberModel, so callers working through IScaleSettingModel see
        /// changes made to them here.
        /// </summary>
        INumberModel IScaleSettingModel.CurrentMinimum
        {
            get { return CurrentMinimum; }
        }

        INumberModel IScaleSettingModel.CurrentMaximum
        {
            get { return CurrentMaximum; }
        }

        #endregion

        #region Load members
        /// <summary>
        /// 从DTO加载Model。
        /// </summary>
        /// <param name="scaleSettingInfoDto">要加载Model的DTO。</param>
        /// <returns>从DTO加载得到的Model。</returns>
        /// <exception cref="ArgumentNullException">当<paramref name="scaleSettingInfoDto"/>为null。</exception>
        [NotNull]
        public static ScaleSettingModel Load([NotNull]ScaleSettingInfoDto scaleSettingInfoDto)
        {
            if (scaleSettingInfoDto == null)
            {
                throw new ArgumentNullException("scaleSettingInfoDto");
            }
            var model = new ScaleSettingModel();
            model.LoadCore(scaleSettingInfoDto);
            return model;
        }

        /// <summary>
        /// Copies every DTO field in declaration order. Scalars and strings are taken as they are,
        /// while the dash style, mode, number types and data type go through FromDto. A font or
        /// number that is null in the DTO leaves the matching property at its default null instead
        /// of creating an empty model.
        /// </summary>
        private void LoadCore(ScaleSettingInfoDto scaleSettingInfoDto)
        {
            UseSetting = scaleSettingInfoDto.UseSetting;
            MainScaleDivNumber = scaleSettingInfoDto.MainScaleDivNumber;
            MainScaleLength = scaleSettingInfoDto.MainScaleLength;
            SecScaleDivNumber = scaleSettingInfoDto.SecScaleDivNumber;
            SecScaleLength = scaleSettingInfoDto.SecScaleLength;
            ScaleColor = scaleSettingInfoDto.ScaleColor;
            UseSecScale = scaleSettingInfoDto.UseSecScale;
            UseGrid = scaleSettingInfoDto.UseGrid;
            LineColor = scaleSettingInfoDto.LineColor;
            LineWidth = scaleSettingInfoDto.LineWidth;
            LineDashStyle = scaleSettingInfoDto.LineDashStyle.FromDto();
            UseMark = scaleSettingInfoDto.UseMark;
            IntergerDigits = scaleSettingInfoDto.IntergerDigits;
            DecimalDigits = scaleSettingInfoDto.DecimalDigits;
            if (scaleSettingInfoDto.Font != null)
            {
                Font = FontModel.Load(scaleSettingInfoDto.Font);
            }
            // The mode read here later decides which addresses this setting exposes. For example,
            // a DTO whose mode converts to Current, with both numbers present, gives
            // ScaleSettingAddressProvider two number providers to query.
            ValueSettingMode = scaleSettingInfoDto.ValueSettingMode.FromDto();
            ReferenceChannelIndex = scaleSettingInfoDto.ReferenceChannelIndex;
            ChannelMaxValue = scaleSettingInfoDto.ChannelMaxValue;
            ChannelMaxValueType = scaleSettingInfoDto.ChannelMaxValueType.FromDto();
            ChannelDataType = scaleSettingInfoDto.ChannelDataType.FromDto();
            ChannelMinValue = scaleSettingInfoDto.ChannelMinValue;
            ChannelMinValueType = scaleSettingInfoDto.ChannelMinValueType.FromDto();
            // Both numbers are loaded whatever the mode, so switching the mode back to Current
            // later finds them already in place.
            if (scaleSettingInfoDto.CurrentMinimum != null)
            {
                CurrentMinimum = NumberModel.Load(scaleSettingInfoDto.CurrentMinimum);
            }
            if (scaleSettingInfoDto.CurrentMaximum != null)
            {
                CurrentMaximum = NumberModel.Load(scaleSettingInfoDto.CurrentMaximum);
            }
        }
        #endregion

        #region Save members
        /// <summary>
        /// 将Model保存到DTO。
        /// </summary>
        /// <param name="scaleSettingInfoDto">要保存Model到DTO。</param>
        /// <exception cref="ArgumentNullException">当<paramref name="scaleSettingInfoDto"/>为null。</exception>
        public void Save([NotNull]ScaleSettingInfoDto scaleSettingInfoDto)
        {
            if (scaleSettingInfoDto == null)
            {
                throw new ArgumentNullException("scaleSettingInfoDto");
            }

            scaleSettingInfoDto.UseSetting = UseSetting;
            scaleSettingInfoDto.MainScaleDivNumber = MainScaleDivNumber;
            scaleSettingInfoDto.MainScaleLength = MainScaleLength;
            scaleSettingInfoDto.SecScaleDivNumber = SecScaleDivNumber;
            scaleSettingInfoDto.SecScaleLength = SecScaleLength;
            scaleSettingInfoDto.ScaleColor = ScaleColor;
            scaleSettingInfoDto.UseSecScale = UseSecScale;
            scaleSettingInfoDto.UseGrid = UseGrid;
            scaleSettingInfoDto.LineColor = LineColor;
            scaleSettingInfoDto.LineWidth = LineWidth;
            scaleSettingInfoDto.LineDashStyle = LineDashStyle.ToDto();
            scaleSettingInfoDto.UseMark = UseMark;
            scaleSettingInfoDto.IntergerDigits = IntergerDigits;
            scaleSettingInfoDto.DecimalDigits = DecimalDigits;
            // When Font is null the DTO's Font is not cleared, so a DTO saved earlier with a font
            // keeps that old font after saving a model without one.
            if (Font != null)
            {
                if (scaleSettingInfoDto.Font == null)
                {
                    scaleSettingInfoDto.Font = new FontInfoDto();
                }
                Font.Save(scaleSettingInfoDto.Font);
            }
            // ToDto is applied to the same five values that LoadCore passes through FromDto.
            scaleSettingInfoDto.ValueSettingMode = ValueSettingMode.ToDto();
            scaleSettingInfoDto.ReferenceChannelIndex = ReferenceChannelIndex;
            scaleSettingInfoDto.ChannelMaxValue = ChannelMaxValue;
            scaleSettingInfoDto.ChannelMaxValueType = ChannelMaxValueType.ToDto();
            scaleSettingInfoDto.ChannelDataType = ChannelDataType.ToDto();
            scaleSettingInfoDto.ChannelMinValue = ChannelMinValue;
            scaleSettingInfoDto.ChannelMinValueType = ChannelMinValueType.ToDto();
            // The same reuse rule as for the font applies here. For example, saving into a DTO
            // whose CurrentMinimum is null first assigns a new NumberInfoDto, and
            // CurrentMinimum.Save then fills it.
            if (CurrentMinimum != null)
            {
                if (scaleSettingInfoDto.CurrentMinimum == null)
                {
                    scaleSettingInfoDto.CurrentMinimum = new NumberInfoDto();
                }
                CurrentMinimum.Save(scaleSettingInfoDto.CurrentMinimum);
            }
            if (CurrentMaximum != null)
            {
                if (scaleSettingInfoDto.CurrentMaximum == null)
                {
                    scaleSettingInfoDto.CurrentMaximum = new NumberInfoDto();
                }
                CurrentMaximum.Save(scaleSettingInfoDto.CurrentMaximum);
            }
        }
        #endregion
    }
}
