/*
 * Builds a SamplingChannelDto from a trend chart channel description, using the data sample of the
 * current project to decide how many channel entries to produce. GetSamplingChannelDtoAdapter
 * copies the source id and the hidden-register setting. It then looks up the data sample and, when
 * one exists, hands the work to SyncTrendChartChannelData. That method takes either the serial or
 * the non-serial path, based on the sample's UseSerialAddress flag. Both paths fill Configures
 * with one entry per channel, and the adapter then strips the address from every limit of constant
 * type. The input DTO is not read-only here: both paths may rewrite its DataSourceSeqId.
 */
namespace FenviDor.Hmi.Models.Components.Parts.TrendChartPart
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Components.Common;
    using Configurations.DataSample;
    using FenviDor.Components.Common;
    using FenviDor.Components.Common.DotMarkSetting;
    using FenviDor.Components.Common.LineMarkSetting;
    using FenviDor.Components.Parts.SamplingChannel;
    using FenviDor.Components.Parts.TrendChartPart;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Services;
    using FenviDor.Models.HMI;
    using FenviDor.Hmi.Configurations.DataSample;

    /// <summary>
    /// Holds no fields, so each call builds a fresh result from its argument and the project's data
    /// sample service.
    /// </summary>
    public static class TrendChartChannelInfoDtoExtension
    {
        /// <summary>
        /// Always returns a new DTO with a non-null Configures list. The list stays empty when
        /// there is no current project or no data sample with the given id.
        /// </summary>
        public static SamplingChannelDto GetSamplingChannelDtoAdapter(
            this TrendChartChannelInfoDto trendChartChannelInfoDto)
        {
            var samplingChannelDto = new SamplingChannelDto
            {
                SampleId = trendChartChannelInfoDto.DataSourceId,
                UseHiddenReg = trendChartChannelInfoDto.UseHiddenReg,
                Configures = new List<SamplingChannelConfigureDto>(),
            };
            // The hidden address is converted only when the flag is set; otherwise
            // ChannelHiddenAddress keeps its default.
            if (trendChartChannelInfoDto.UseHiddenReg)
            {
                samplingChannelDto.ChannelHiddenAddress =
                    trendChartChannelInfoDto.ChannelHiddenAddress.ToNewAddress();
            }

            // The null-conditional short-circuits the whole chain, so a missing current project
            // yields null here instead of an exception. DataSampleService itself is not
            // null-checked.
            var dataSampleInfoModel =
                HmiServices.ProjectService.CurrentProject?.Services.DataSampleService
                    .GetDataSampleInfoByDataSampleId(trendChartChannelInfoDto.DataSourceId);

            // Without a matching data sample no channel entries are produced, and the DTO carries
            // only the id and the hidden-register setting.
            if (dataSampleInfoModel != null)
            {
                SyncTrendChartChannelData(
                    trendChartChannelInfoDto, dataSampleInfoModel, samplingChannelDto);
            }

            // 如果上下限的variabletype为I, 不需要index
            foreach (SamplingChannelConfigureDto dto in samplingChannelDto.Configures)
            {
                //MIN
                VariableDto minDto = dto.ChannelSetting?.MinValue;
                // The limit sync methods always convert an address into Variable, whatever the
                // limit type. A constant limit therefore arrives here with a stray Variable, which
                // is cleared so only its Constant value remains meaningful.
                if (minDto != null)
                {
                    if (minDto.VariableType == VariableTypeDto.Constant && minDto.Variable != null)
                    {
                        minDto.Variable = null;
                    }
                }
                //MAX
                VariableDto maxDto = dto.ChannelSetting?.MaxValue;
                // Same clean-up as for the minimum, applied to the upper limit of the same
                // channel.
                if (maxDto != null)
                {
                    if (maxDto.VariableType == VariableTypeDto.Constant && maxDto.Variable != null)
                    {
                        maxDto.Variable = null;
                    }
                }
            }
            return samplingChannelDto;
        }

        /// <summary>
        /// Chooses the channel list source: serial samples read ChannelConfigInfo, all others read
        /// NonSerialInfo. The two paths build identical entries otherwise.
        /// </summary>
        private static void SyncTrendChartChannelData(
            TrendChartChannelInfoDto trendChartChannelInfoDto,
            IDataSampleModel source,
            SamplingChannelDto samplingChannelDto)
        {
            if (source.PropertyInfo.UseSerialAddress)
            {
                SyncSerialChannelInfo(trendChartChannelInfoDto, source, samplingChannelDto);
            }
            else
            {
                SyncNonSerialChannelInfo(trendChartChannelInfoDto, source, samplingChannelDto);
            }
        }

        /// <summary>
        /// Only the channel count of the data sample is used; every other value in each entry comes
        /// from the chart's own item settings.
        /// </summary>
        private static void SyncNonSerialChannelInfo(
            TrendChartChannelInfoDto trendChartChannelInfoDto,
            IDataSampleModel source,
            SamplingChannelDto samplingChannelDto)
        {
            var dataSourceChannelInfos = source.NonSerialInfo.ChannelInfos.ToList();

            // Sequence ids below 1 are written back to the input as 1, so a caller passing 0 or -3
            // sees DataSourceSeqId become 1 afterwards.
            if (trendChartChannelInfoDto.DataSourceSeqId < 1)
            {
                trendChartChannelInfoDto.DataSourceSeqId = 1;
            }

            int selectedChannelId = trendChartChannelInfoDto.DataSourceSeqId;
            // First throws InvalidOperationException when no group's DataSourceId equals the
            // selected sequence id. This happens even after clamping, so the collection must
            // contain a matching group.
            List<TrendChartChannelItemInfoDto> channelInfoItems =
                trendChartChannelInfoDto.DataSourceChannelInfoCollection.First(
                    t => t.DataSourceId == selectedChannelId).ChannelItemInfoCollection;

            // Takes the smaller of the two counts. With 8 sample channels and 5 chart items, 5
            // entries are built; surplus items on either side are dropped.
            int count = dataSourceChannelInfos.Count < channelInfoItems.Count
                            ? dataSourceChannelInfos.Count
                            : channelInfoItems.Count;


            // The configure entry is created first because the sync methods write into its
            // ChannelSetting. Limit sync runs for every channel regardless of the three flags, so
            // limits are always present.
            for (int i = 0; i < count; i++)
            {
                TrendChartChannelItemInfoDto sourceSetting = channelInfoItems[i];
                SamplingChannelConfigureDto configureDto = GetNonSerialChannelConfigureDto(i, sourceSetting);

                // 标点设置
                if (sourceSetting.IsDotMark)
                {
                    SyncNonSerialDotMarkSetting(configureDto, sourceSetting);
                }

                // 设置画图线
                if (sourceSetting.IsLine)
                {
                    SyncNonSerialDynamicLineSetting(configureDto, sourceSetting);
                }

                // 统计
                if (sourceSetting.UseStatistics)
                {
                    SyncNonSerialStaticSetting(configureDto, sourceSetting);
                }

                SyncNonSerialChannelLimitSetting(configureDto, sourceSetting);
                samplingChannelDto.Configures.Add(configureDto);
            }
        }

        /// <summary>
        /// double.Parse uses the current culture and throws on a null or non-numeric Constant,
        /// which aborts the whole conversion. Rounding to zero digits uses the default to-even
        /// mode, so "12.5" becomes 12 and "13.5" becomes 14.
        /// </summary>
        private static void SyncNonSerialChannelLimitSetting(SamplingChannelConfigureDto configureDto,
                                                             TrendChartChannelItemInfoDto sourceSetting)
        {
            configureDto.ChannelSetting.MinValue = new VariableDto
            {
                Constant = Math.Round(double.Parse(sourceSetting.Minimun.Constant), 0),
                Variable = sourceSetting.Minimun.Variable.ToNewAddress(),
                VariableType = sourceSetting.Minimun.Type.ToVariableTypeDto(),
            };
            configureDto.ChannelSetting.MaxValue = new VariableDto
            {
                Constant = Math.Round(double.Parse(sourceSetting.Maximun.Constant), 0),
                Variable = sourceSetting.Maximun.Variable.ToNewAddress(),
                VariableType = sourceSetting.Maximun.Type.ToVariableTypeDto(),
            };
        }

        /// <summary>
        /// Runs only when statistics are enabled; otherwise StatisticSetting keeps whatever default
        /// the settings DTO has.
        /// </summary>
        private static void SyncNonSerialStaticSetting(SamplingChannelConfigureDto configureDto,
                                                       TrendChartChannelItemInfoDto sourceSetting)
        {
            configureDto.ChannelSetting.StatisticSetting = new SamplingChannelStatisticDto
            {
                MinValue = sourceSetting.MinValueAddress.ToNewAddress(),
                MaxValue = sourceSetting.MaxValueAddress.ToNewAddress(),
            };
        }

        /// <summary>
        /// Line style is always copied from the item, while the colour address is taken only when
        /// dynamic colour is switched on.
        /// </summary>
        private static void SyncNonSerialDynamicLineSetting(SamplingChannelConfigureDto configureDto,
                                                            TrendChartChannelItemInfoDto sourceSetting)
        {
            configureDto.ChannelSetting.DynamicLineSetting = new DynamicLineProjectionDto
            {
                IsXAxisProjection = sourceSetting.IsXAxisProjection,
                UseDynamicLineColor = sourceSetting.UseDynamicLineColor,
                LineMarkSetting = new LineMarkSettingDto
                {
                    Color = sourceSetting.LineColor,
                    DashStyleType = sourceSetting.LineType,
                    Width = sourceSetting.LineWidth,
                },
            };
            // With dynamic colour off, DynamicLineColorAddress is left unset even if the item
            // holds an address.
            if (sourceSetting.UseDynamicLineColor)
            {
                configureDto.ChannelSetting.DynamicLineSetting.DynamicLineColorAddress =
                    sourceSetting.DynamicLineColorAddress.ToNewAddress();
            }
        }

        /// <summary>
        /// Runs only for items with dot marks enabled, copying colour, point type and size
        /// unchanged.
        /// </summary>
        private static void SyncNonSerialDotMarkSetting(
            SamplingChannelConfigureDto configureDto,
            TrendChartChannelItemInfoDto sourceSetting)
        {
            configureDto.ChannelSetting.DotMarkSetting = new DotMarkSettingDto
            {
                Color = sourceSetting.DotMarkColor,
                PointType = sourceSetting.DotMarkType,
                Size = sourceSetting.DotMarkSize,
            };
        }

        /// <summary>
        /// Ids are 1-based positions in the item list: index 0 gives Id 1. They do not follow the
        /// data sample's own channel ids.
        /// </summary>
        private static SamplingChannelConfigureDto GetNonSerialChannelConfigureDto(
            int i, TrendChartChannelItemInfoDto sourceSetting)
        {
            return new SamplingChannelConfigureDto
            {
                Id = i + 1,
                IsUse = sourceSetting.IsUse,
                ChannelSetting = new SamplingChannelSettingDto
                {
                    IsDotMark = sourceSetting.IsDotMark,
                    IsLineMark = sourceSetting.IsLine,
                    UseStatistics = sourceSetting.UseStatistics,
                },
            };
        }

        /// <summary>
        /// Mirrors the non-serial path step for step, differing only in reading the channel list
        /// from ChannelConfigInfo.
        /// </summary>
        private static void SyncSerialChannelInfo(
            TrendChartChannelInfoDto trendChartChannelInfoDto,
            IDataSampleModel source,
            SamplingChannelDto samplingChannelDto)
        {
            var dataSourceChannelInfos = source.ChannelConfigInfo.ChannelInfos.ToList();

            // The same in-place clamp as the non-serial path, changing the caller's DTO when the
            // value is below 1.
            if (trendChartChannelInfoDto.DataSourceSeqId < 1)
            {
                trendChartChannelInfoDto.DataSourceSeqId = 1;
            }

            int selectedChannelId = trendChartChannelInfoDto.DataSourceSeqId;
            // Throws when no group matches the sequence id, exactly as in the non-serial path.
            List<TrendChartChannelItemInfoDto> channelInfoItems =
                trendChartChannelInfoDto.DataSourceChannelInfoCollection.First(
                    t => t.DataSourceId == selectedChannelId).ChannelItemInfoCollection;

            // The entry count is capped by the shorter list, e.g. 3 sample channels and 10 items
            // give 3 entries.
            int count = dataSourceChannelInfos.Count < channelInfoItems.Count
                            ? dataSourceChannelInfos.Count
                            : channelInfoItems.Count;


            // Items are taken in list order, so item i always pairs with the i-th entry and Id i +
            // 1.
            for (int i = 0; i < count; i++)
            {
                TrendChartChannelItemInfoDto sourceSetting = channelInfoItems[i];
                SamplingChannelConfigureDto configureDto = GetSerialChannelConfigureDto(i, sourceSetting);

                // 标点设置
                if (sourceSetting.IsDotMark)
                {
                    SyncSerialDotMarkSetting(configureDto, sourceSetting);
                }

                // 设置画图线
                if (sourceSetting.IsLine)
                {
                    SyncSerialDynamicLineSetting(configureDto, sourceSetting);
                }

                // 统计
                if (sourceSetting.UseStatistics)
                {
                    SyncSerialStaticSetting(configureDto, sourceSetting);
                }

                SyncSerialChannelLimitSetting(configureDto, sourceSetting);
                samplingChannelDto.Configures.Add(configureDto);
            }
        }

        /// <summary>
        /// Parsing and rounding behave as in the non-serial version, so a malformed limit text
        /// throws here too. The converted address is kept even for constant limits until the
        /// adapter clears it.
        /// </summary>
        private static void SyncSerialChannelLimitSetting(
            SamplingChannelConfigureDto configureDto, TrendChartChannelItemInfoDto sourceSetting)
        {
            configureDto.ChannelSetting.MinValue = new VariableDto
            {
                Constant = Math.Round(double.Parse(sourceSetting.Minimun.Constant), 0),
                Variable = sourceSetting.Minimun.Variable.ToNewAddress(),
                VariableType = sourceSetting.Minimun.Type.ToVariableTypeDto()
            };
            configureDto.ChannelSetting.MaxValue = new VariableDto
            {
                Constant = Math.Round(double.Parse(sourceSetting.Maximun.Constant), 0),
                Variable = sourceSetting.Maximun.Variable.ToNewAddress(),
                VariableType = sourceSetting.Maximun.Type.ToVariableTypeDto()
            };
        }

        /// <summary>
        /// Statistic min and max addresses are converted only when UseStatistics is set on the
        /// item.
        /// </summary>
        private static void SyncSerialStaticSetting(
            SamplingChannelConfigureDto configureDto, TrendChartChannelItemInfoDto sourceSetting)
        {
            configureDto.ChannelSetting.StatisticSetting = new SamplingChannelStatisticDto
            {
                MinValue = sourceSetting.MinValueAddress.ToNewAddress(),
                MaxValue = sourceSetting.MaxValueAddress.ToNewAddress(),
            };
        }

        /// <summary>
        /// Same line settings as the non-serial version; the colour address depends on
        /// UseDynamicLineColor.
        /// </summary>
        private static void SyncSerialDynamicLineSetting(
            SamplingChannelConfigureDto configureDto, TrendChartChannelItemInfoDto sourceSetting)
        {
            configureDto.ChannelSetting.DynamicLineSetting = new DynamicLineProjectionDto
            {
                IsXAxisProjection = sourceSetting.IsXAxisProjection,
                UseDynamicLineColor = sourceSetting.UseDynamicLineColor,
                LineMarkSetting = new LineMarkSettingDto
                {
                    Color = sourceSetting.LineColor,
                    DashStyleType = sourceSetting.LineType,
                    Width = sourceSetting.LineWidth,
                },
            };
            if (sourceSetting.UseDynamicLineColor)
            {
                configureDto.ChannelSetting.DynamicLineSetting.DynamicLineColorAddress =
                    sourceSetting.DynamicLineColorAddress.ToNewAddress();
            }
        }

        /// <summary>
        /// Copies the three enable flags so the entry records which optional settings were filled.
        /// Its Id is the 1-based loop position.
        /// </summary>
        private static SamplingChannelConfigureDto GetSerialChannelConfigureDto(int i,
                                                                                TrendChartChannelItemInfoDto
                                                                                    sourceSetting)
        {
            return new SamplingChannelConfigureDto
            {
                Id = i + 1,
                IsUse = sourceSetting.IsUse,
                ChannelSetting = new SamplingChannelSettingDto
                {
                    IsDotMark = sourceSetting.IsDotMark,
                    IsLineMark = sourceSetting.IsLine,
                    UseStatistics = sourceSetting.UseStatistics
                }
            };
        }

        /// <summary>
        /// Copies the dot mark appearance unchanged from the item.
        /// </summary>
        private static void SyncSerialDotMarkSetting(SamplingChannelConfigureDto configureDto,
                                                     TrendChartChannelItemInfoDto sourceSetting)
        {
            configureDto.ChannelSetting.DotMarkSetting = new DotMarkSettingDto
            {
                Color = sourceSetting.DotMarkColor,
                PointType = sourceSetting.DotMarkType,
                Size = sourceSetting.DotMarkSize,
            };
        }
    }
}
