/*
 * Holds the scale of an XY chart: background colors for the grid and scale areas, and an optional
 * scale setting for each axis, each with its own use flag. Load builds the model from an
 * XYChartScaleInfoDto, first patching DTOs whose Version is below 1, and delegates each axis to
 * ScaleSettingModel.Load. Save writes the model back, delegates each axis to
 * ScaleSettingModel.Save and stamps Version 1. XYChartScaleLocationManager tests the use flags
 * before descending into an axis setting.
 */
using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Parts.XYChartPart;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi.Components.Parts.XYChartPart;
using FenviDor.Hmi.Models.Components.Parts.XYChartPart.Scale.Setting;

namespace FenviDor.Hmi.Models.Components.Parts.XYChartPart.Scale
{
    /// <summary>
    /// 曲线数据对应的标度
    /// </summary>
    [Serializable]
    public class XYChartScaleModel : ModelBaseModel
                        , IXYChartScaleModel

    {
        #region Properties
        
        /// <summary>
        /// 是否设置网格区域背景色
        /// </summary>
        public bool IsBackgroundColor
        {
            get;
            set;
        }

        /// <summary>
        /// 网格区域背景色
        /// </summary>
        public string BackgroundColor
        {
            get;
            set;
        }

        /// <summary>
        /// 是否设置标尺区域背景色
        /// </summary>
        public bool IsScaleAeraColor
        {
            get;
            set;
        }

        /// <summary>
        /// 标尺区域背景色
        /// </summary>
        public string ScaleAeraColor
        {
            get;
            set;
        }

        /// <summary>
        /// 使用X轴设置
        /// </summary>
        public bool UseXAxisScale
        {
            // The flag and the setting are independent: a setting can be loaded and saved while
            // its flag is off, and XYChartScaleLocationManager then reports false for it.
            get;
            set;
        }

        /// <summary>
        /// X轴设置
        /// </summary>
        public ScaleSettingModel XAxisSetting
        {
            get;
            set;
        }

        /// <summary>
        /// 使用Y轴设置
        /// </summary>
        public bool UseYAxisScale
        {
            get;
            set;
        }

        /// <summary>
        /// Y轴设置
        /// </summary>
        public ScaleSettingModel YAxisSetting
        {
            get;
            set;
        }

        /// <summary>
        /// The explicit interface members hand out the same ScaleSettingModel instances, typed as
        /// IScaleSettingModel.
        /// </summary>
        IScaleSettingModel IXYChartScaleModel.XAxisSetting
        {
            get { return XAxisSetting; }
        }

        IScaleSettingModel IXYChartScaleModel.YAxisSetting
        {
            get { return YAxisSetting; }
        }

        #endregion

        #region Load members
        /// <summary>
        /// 从DTO加载Model。
        /// </summary>
        /// <param name="xYChartScaleInfoDto">要加载Model的DTO。</param>
        /// <returns>从DTO加载得到的Model。</returns>
        /// <exception cref="ArgumentNullException">当<paramref name="xYChartScaleInfoDto"/>为null。</exception>
        [NotNull]
        public static XYChartScaleModel Load([NotNull]XYChartScaleInfoDto xYChartScaleInfoDto)
        {
            if (xYChartScaleInfoDto == null)
            {
                throw new ArgumentNullException("xYChartScaleInfoDto");
            }
            var model = new XYChartScaleModel();
            model.LoadCore(xYChartScaleInfoDto);
            return model;
        }

        private void LoadCore(XYChartScaleInfoDto xYChartScaleInfoDto)
        {
            // DTOs with a Version below 1 get DataTypeIsVisible set to true on the Variable of
            // each axis's current minimum and maximum. This happens before the axis settings are
            // loaded, so the nested loads read the patched values. Each step is guarded against
            // null, and the DTO passed in is changed in place. For example, a Version 0 DTO whose
            // X axis CurrentMinimum has a Variable, and whose Y axis setting is null, gets only
            // that one flag set.
            if (xYChartScaleInfoDto.Version < 1)
            {
                if (xYChartScaleInfoDto.XAxisSetting != null)
                {
                    if (xYChartScaleInfoDto.XAxisSetting.CurrentMinimum != null && xYChartScaleInfoDto.XAxisSetting.CurrentMinimum.Variable != null)
                    {
                        xYChartScaleInfoDto.XAxisSetting.CurrentMinimum.Variable.DataTypeIsVisible = true;
                    }
                    if (xYChartScaleInfoDto.XAxisSetting.CurrentMaximum != null && xYChartScaleInfoDto.XAxisSetting.CurrentMaximum.Variable != null)
                    {
                        xYChartScaleInfoDto.XAxisSetting.CurrentMaximum.Variable.DataTypeIsVisible = true;
                    }
                }
                if (xYChartScaleInfoDto.YAxisSetting != null)
                {
                    if (xYChartScaleInfoDto.YAxisSetting.CurrentMaximum != null && xYChartScaleInfoDto.YAxisSetting.CurrentMaximum.Variable != null)
                    {
                        xYChartScaleInfoDto.YAxisSetting.CurrentMaximum.Variable.DataTypeIsVisible = true;
                    }
                    if (xYChartScaleInfoDto.YAxisSetting.CurrentMinimum != null && xYChartScaleInfoDto.YAxisSetting.CurrentMinimum.Variable != null)
                    {
                        xYChartScaleInfoDto.YAxisSetting.CurrentMinimum.Variable.DataTypeIsVisible = true;
                    }
                }
            }
            // Axis settings are loaded regardless of their use flags, and a null axis DTO leaves
            // the matching property null.
            IsBackgroundColor = xYChartScaleInfoDto.IsBackgroundColor;
            BackgroundColor = xYChartScaleInfoDto.BackgroundColor;
            IsScaleAeraColor = xYChartScaleInfoDto.IsScaleAeraColor;
            ScaleAeraColor = xYChartScaleInfoDto.ScaleAeraColor;
            UseXAxisScale = xYChartScaleInfoDto.UseXAxisScale;
            if (xYChartScaleInfoDto.XAxisSetting != null)
            {
                XAxisSetting = ScaleSettingModel.Load(xYChartScaleInfoDto.XAxisSetting);
            }
            UseYAxisScale = xYChartScaleInfoDto.UseYAxisScale;
            if (xYChartScaleInfoDto.YAxisSetting != null)
            {
                YAxisSetting = ScaleSettingModel.Load(xYChartScaleInfoDto.YAxisSetting);
            }
        }
        #endregion

        #region Save members
        /// <summary>
        /// 将Model保存到DTO。
        /// </summary>
        /// <param name="xYChartScaleInfoDto">要保存Model到DTO。</param>
        /// <exception cref="ArgumentNullException">当<paramref name="xYChartScaleInfoDto"/>为null。</exception>
        public void Save([NotNull]XYChartScaleInfoDto xYChartScaleInfoDto)
        {
            // Nested axis DTOs are reused when present and created when missing. A null axis
            // setting leaves the DTO's existing axis data untouched.
            if (xYChartScaleInfoDto == null)
            {
                throw new ArgumentNullException("xYChartScaleInfoDto");
            }

            xYChartScaleInfoDto.IsBackgroundColor = IsBackgroundColor;
            xYChartScaleInfoDto.BackgroundColor = BackgroundColor;
            xYChartScaleInfoDto.IsScaleAeraColor = IsScaleAeraColor;
            xYChartScaleInfoDto.ScaleAeraColor = ScaleAeraColor;
            xYChartScaleInfoDto.UseXAxisScale = UseXAxisScale;
            if (XAxisSetting != null)
            {
                if (xYChartScaleInfoDto.XAxisSetting == null)
                {
                    xYChartScaleInfoDto.XAxisSetting = new ScaleSettingInfoDto();
                }
                XAxisSetting.Save(xYChartScaleInfoDto.XAxisSetting);
            }

            xYChartScaleInfoDto.UseYAxisScale = UseYAxisScale;
            if (YAxisSetting != null)
            {
                if (xYChartScaleInfoDto.YAxisSetting == null)
                {
                    xYChartScaleInfoDto.YAxisSetting = new ScaleSettingInfoDto();
                }
                YAxisSetting.Save(xYChartScaleInfoDto.YAxisSetting);
            }

            // Version is written last and always as 1, so a DTO saved here skips the
            // Version-below-1 patch on its next Load. For example, saving into the same Version 0
            // DTO that was just loaded turns its Version into 1, and that DTO already carries the
            // flags patched during the Load.
            xYChartScaleInfoDto.Version = 1;
        }
        #endregion
    }
}
