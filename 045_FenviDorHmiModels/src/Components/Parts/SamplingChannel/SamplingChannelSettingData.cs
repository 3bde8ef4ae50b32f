/*
 * Holds the display and range settings of one sampling channel as a CSLA business object and
 * converts them to and from SamplingChannelSettingDto. Three flags, IsDotMark, IsLineMark and
 * UseStatistics, each gate one child object. The DTO constructor builds a child only when its flag
 * is set, and SaveTo writes it only under the same flag, while the minimum and maximum variables
 * are always built and saved. The address provider and location manager read this object through
 * ISamplingChannelSetting, where DynamicLineSetting appears as LineMarkSetting.
 */
using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Parts.SamplingChannel;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Parts.SamplingChannel;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Models.Components.Common.DotMarkSetting;
using FenviDor.Hmi.Models.Components.Common.Variable;

namespace FenviDor.Hmi.Models.Components.Parts.SamplingChannel
{
    [Serializable]
    public class SamplingChannelSettingData : ReversableBusinessBase<SamplingChannelSettingData>, ISamplingChannelSetting
    {
        #region Properties

        /// <summary>
        /// 是否打点
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is dot mark; otherwise, <c>false</c>.
        /// </value>
        public bool IsDotMark
        {
            get { return GetProperty(IsDotMarkProperty); }
            set { SetProperty(IsDotMarkProperty, value); }
        }
        public static readonly PropertyInfo<bool> IsDotMarkProperty = RegisterProperty<bool>(c => c.IsDotMark);

        /// <summary>
        /// 打点设置
        /// </summary>
        /// <value>
        /// The dot mark setting.
        /// </value>
        public DotMarkSettingData DotMarkSetting
        {
            get { return GetProperty(DotMarkSettingProperty); }
            set { SetProperty(DotMarkSettingProperty, value); }
        }
        /// <summary>
        /// Registered as a CSLA child; it stays null when the object is loaded from a DTO with
        /// IsDotMark false.
        /// </summary>
        public static readonly PropertyInfo<DotMarkSettingData> DotMarkSettingProperty = RegisterProperty<DotMarkSettingData>(c => c.DotMarkSetting, RelationshipTypes.Child);

        /// <summary>
        /// 是否动态线标
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is line mark; otherwise, <c>false</c>.
        /// </value>
        public bool IsLineMark
        {
            get { return GetProperty(IsLineMarkProperty); }
            set { SetProperty(IsLineMarkProperty, value); }
        }
        public static readonly PropertyInfo<bool> IsLineMarkProperty = RegisterProperty<bool>(c => c.IsLineMark);

        
        /// <summary>
        /// 动态线标设置
        /// </summary>
        /// <value>
        /// The line mark setting.
        /// </value>
        public DynamicLineProjectionData DynamicLineSetting
        {
            get { return GetProperty(DynamicLineSettingProperty); }
            set { SetProperty(DynamicLineSettingProperty, value); }
        }
        public static readonly PropertyInfo<DynamicLineProjectionData> DynamicLineSettingProperty = RegisterProperty<DynamicLineProjectionData>(c => c.DynamicLineSetting, RelationshipTypes.Child);
        /// <summary>
        /// Explicit interface member that maps LineMarkSetting onto DynamicLineSetting; the address
        /// provider and location manager use it only under the IsLineMark test.
        /// </summary>
        IDynamicLineProjection ISamplingChannelSetting.LineMarkSetting
        {
            get { return DynamicLineSetting; }
        }

        /// <summary>
        /// 最小值
        /// </summary>
        /// <value>
        /// The minimum value.
        /// </value>
        public VariableData MinValue
        {
            get { return GetProperty(MinValueProperty); }
            set { SetProperty(MinValueProperty, value); }
        }
        /// <summary>
        /// MinValue and MaxValue are expected to be non-null, because SaveTo and the address
        /// provider read them without any flag test.
        /// </summary>
        public static readonly PropertyInfo<VariableData> MinValueProperty = RegisterProperty<VariableData>(c => c.MinValue, RelationshipTypes.Child);
        IVariable ISamplingChannelSetting.MinValue
        {
            get { return MinValue; }
        }

        /// <summary>
        /// 最大值
        /// </summary>
        /// <value>
        /// The maximum value.
        /// </value>
        public VariableData MaxValue
        {
            get { return GetProperty(MaxValueProperty); }
            set { SetProperty(MaxValueProperty, value); }
        }
        public static readonly PropertyInfo<VariableData> MaxValueProperty = RegisterProperty<VariableData>(c => c.MaxValue, RelationshipTypes.Child);
        IVariable ISamplingChannelSetting.MaxValue
        {
            get { return MaxValue; }
        }

        /// <summary>
        /// 是否统计
        /// </summary>
        /// <value>
        ///   <c>true</c> if statistics are used; otherwise, <c>false</c>.
        /// </value>
        public bool UseStatistics
        {
            get { return GetProperty(UseStatisticsProperty); }
            set { SetProperty(UseStatisticsProperty, value); }
        }
        public static readonly PropertyInfo<bool> UseStatisticsProperty = RegisterProperty<bool>(c => c.UseStatistics);

        /// <summary>
        /// 统计设置
        /// </summary>
        /// <value>
        /// The statistic setting.
        /// </value>
        public SamplingChannelStatisticData StatisticSetting
        {
            get { return GetProperty(StatisticSettingProperty); }
            set { SetProperty(StatisticSettingProperty, value); }
        }
        public static readonly PropertyInfo<SamplingChannelStatisticData> StatisticSettingProperty = RegisterProperty<SamplingChannelStatisticData>(c => c.StatisticSetting, RelationshipTypes.Child);
        ISamplingChannelStatistic ISamplingChannelSetting.StatisticSetting
        {
            get { return StatisticSetting; }
        }
        #endregion

        #region Constructor

        public SamplingChannelSettingData()
        {
        }
        /// <summary>
        /// Throws ArgumentNullException on a null dto. Otherwise it copies each flag before
        /// building its child, so each flag and its child stay in step.
        /// </summary>
        public SamplingChannelSettingData([NotNull] SamplingChannelSettingDto dto)
        {
            if (dto == null) throw new ArgumentNullException("dto");

            using (BypassPropertyChecks)
            {
                IsDotMark = dto.IsDotMark;
                // Example: a DTO with IsDotMark false and IsLineMark true leaves DotMarkSetting
                // null and builds DynamicLineSetting.
                if (dto.IsDotMark)
                {
                    DotMarkSetting = new DotMarkSettingData(dto.DotMarkSetting);
                }
                IsLineMark = dto.IsLineMark;
                if (dto.IsLineMark)
                {
                    DynamicLineSetting = new DynamicLineProjectionData(dto.DynamicLineSetting);
                }
                // Unlike the flagged children, minimum and maximum are always built from the DTO.
                MinValue = new VariableData(dto.MinValue);
                MaxValue = new VariableData(dto.MaxValue);

                UseStatistics = dto.UseStatistics;
                if (dto.UseStatistics)
                {
                    StatisticSetting = new SamplingChannelStatisticData(dto.StatisticSetting);
                }
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Saves to.
        /// </summary>
        /// <returns></returns>
        [NotNull]
        public SamplingChannelSettingDto SaveTo()
        {
            // Creates a fresh DTO on each call, copying the three flags first and then the
            // children they allow.
            var res = new SamplingChannelSettingDto
            {
                IsDotMark = IsDotMark,
                IsLineMark = IsLineMark,
                UseStatistics = UseStatistics,
            };
            // Each flagged child is read only under its flag, so a flag set to true after
            // construction needs its child assigned too, or the SaveTo call on that child fails on
            // null.
            if (IsDotMark)
            {
                res.DotMarkSetting = DotMarkSetting.SaveTo();
            }
            if(IsLineMark)
            {
                res.DynamicLineSetting = DynamicLineSetting.SaveTo();
            }
            // Minimum and maximum are saved for every channel setting.
            res.MinValue = MinValue.SaveTo();
            res.MaxValue = MaxValue.SaveTo();
            if(UseStatistics)
            {
                res.StatisticSetting = StatisticSetting.SaveTo();
            }
            return res;
        }
        #endregion
    }
}
