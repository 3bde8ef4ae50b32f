using System;
using System.Runtime.Serialization;
using FenviDor.Components.Parts.TrendChartPart;
using FenviDor.Components.Parts.HistoryDataPart;
using FenviDor.Components.Parts.SamplingChannel;

namespace FenviDor.Components.Parts.DiskCurvePart
{
    /// <summary>
    ///  磁盘走纸曲线组件信息
    /// </summary>
    [DataContract(Name = "DiskCurveInfoDto", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class DiskCurveInfoDto : ComponentBaseDto
    {
        /// <summary>
        /// 通用信息
        /// </summary>
        [DataMember(Name = "NormalInfo", EmitDefaultValue = false)]
        public DiskCurveNormalInfoDto NormalInfo { get; set; }

        /// <summary>
        /// 趋势图通道信息
        /// </summary>
        [DataMember(Name = "TrendChartChannelInfo", EmitDefaultValue = false)]
        public TrendChartChannelInfoDto TrendChartChannelInfo { get; set; }

        /// <summary>
        /// 历史查询信息
        /// </summary>
        [DataMember(Name = "HistoryDataQueryInfo", EmitDefaultValue = false)]
        public HistoryDataQueryInfoDto HistoryDataQueryInfo { get; set; }

        /// <summary>
        /// 刻度信息
        /// </summary>
        [DataMember(Name = "DiskCurveScaleInfo", EmitDefaultValue = false)]
        public DiskCurveScaleInfoDto DiskCurveScaleInfo { get; set; }

        /// <summary>
        /// 显示设置信息
        /// </summary>
        [DataMember(Name = "DisplaySettings", EmitDefaultValue = false)]
        public DisplaySettingsWithConditionInfoDto DisplaySettings { get; set; }

        #region Extended

        /// <summary>
        /// 采样通道
        /// </summary>
        [DataMember(Name = "SamplingChannelInfo", Order = 1, EmitDefaultValue = false)]
        public SamplingChannelDto SamplingChannel { get; set; }

        /// <summary>
        /// 版本号
        /// </summary>
        [DataMember(Name = "Version", Order = 1, EmitDefaultValue = false)]
        public int Version { get; set; }

        #endregion Extended
    }
}
