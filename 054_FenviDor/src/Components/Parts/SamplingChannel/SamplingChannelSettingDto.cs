/*
 * Holds the drawing and range options of a sampling channel: point marks, a dynamic line projected
 * on the chart, minimum and maximum values as VariableDto, and statistics whose limits are
 * addresses. Each optional block is a pair of a bool and a settings object stored as separate
 * members, so a settings object can be kept while its flag is false.
 */
using System.Runtime.Serialization;
using FenviDor.Components.Common;
using FenviDor.Components.Common.DotMarkSetting;

namespace FenviDor.Components.Parts.SamplingChannel
{
    /// <summary>
    /// Because of EmitDefaultValue = false, false flags and null settings objects are not written,
    /// and a reader gets false or null for missing members; code reading DotMarkSetting,
    /// DynamicLineSetting or StatisticSetting has to allow for null.
    /// </summary>
    [DataContract(Name = "SamplingChannelSetting", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class SamplingChannelSettingDto
    {
        /// <summary>
        /// 启用点标记
        /// </summary>
        [DataMember(Name = "IsDotMark", EmitDefaultValue = false)]
        public bool IsDotMark { get; set; }

        /// <summary>
        /// 点标记设置
        /// </summary>
        [DataMember(Name = "DotMarkSetting", EmitDefaultValue = false)]
        public DotMarkSettingDto DotMarkSetting { get; set; }

        /// <summary>
        /// 启用线标记
        /// </summary>
        [DataMember(Name = "IsLineMark", EmitDefaultValue = false)]
        public bool IsLineMark { get; set; }

        /// <summary>
        /// 动态线
        /// </summary>
        [DataMember(Name = "DynamicLineSetting", EmitDefaultValue = false)]
        public DynamicLineProjectionDto DynamicLineSetting { get; set; }

        /// <summary>
        /// 最小值
        /// </summary>
        [DataMember(Name = "MinValue", EmitDefaultValue = false)]
        public VariableDto MinValue { get; set; }

        /// <summary>
        /// 最大值
        /// </summary>
        [DataMember(Name = "MaxValue", EmitDefaultValue = false)]
        public VariableDto MaxValue { get; set; }

        /// <summary>
        /// 使用统计
        /// </summary>
        [DataMember(Name = "UseStatistics", EmitDefaultValue = false)]
        public bool UseStatistics { get; set; }

        /// <summary>
        ///统计设置
        /// </summary>
        [DataMember(Name = "StatisticSetting", EmitDefaultValue = false)]
        public SamplingChannelStatisticDto StatisticSetting { get; set; }

    }
}
