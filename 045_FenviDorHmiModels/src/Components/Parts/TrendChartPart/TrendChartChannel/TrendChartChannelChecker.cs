/*
 * Validates a trend chart channel model and adds every problem it finds to the rule context, at a
 * location built under parentLocation. It first checks the channel's addresses. It then requires a
 * data source that is selected and exists, and at least one channel that is in use and not a
 * string. Finally it compares each in-use channel, position by position, with the channel list of
 * the current project's data sample. A string channel or a mismatch stops the check with one error
 * at that channel's index. Channels that match go on to TrendChartChannelItemChecker for their own
 * limit and address rules.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.TrendChartPart.TrendChartChannel;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using System.Linq;
using Torvoto.Obdetor.Commons;
using FenviDor.Hmi.Configurations.DataSample;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartScale;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Services;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel
{
    public class TrendChartChannelChecker : IChecker
    {
        /// <summary>
        /// Channel model under validation; the constructor rejects null, so Check never has to test
        /// it.
        /// </summary>
        private readonly ITrendChartChannelModel _model;

        public TrendChartChannelChecker([NotNull] ITrendChartChannelModel model)
        {
            _model = model ?? throw new ArgumentNullException("model");
        }

        /// <summary>
        /// Both arguments are required. Errors are added to ruleContext rather than thrown, and
        /// some of them end the method early, so later rules run only when earlier ones passed.
        /// </summary>
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }
            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }

            //地址检查
            var addresses = new TrendChartChannelAddressProvider(_model).GetAddresses(parentLocation);
            // Each address is checked at the location the provider paired with it, so an error
            // points at the exact property that holds the address.
            foreach (var t in addresses)
            {
                AddressUtils.Check(t.Address, ruleContext, t.Location);
            }

            //检查数据源是否为空
            if (_model.DataSourceId == Guid.Empty)
            {
                // With no data source chosen, none of the channel comparisons below can run, so
                // this is the only error reported after the address checks.
                ruleContext.AddErrorResult(AtLeastOneDataSourceSelected(), parentLocation.AppendNew(TrendChartLocationTable.DataSourceIdProperty));
                return;
            }

            //检查数据源是否存在
            if (!ruleContext.Services.DataSampleService.Exists(_model.DataSourceId))
            {
                // A data source id that the rule context's DataSampleService does not know is
                // reported here, and the method stops before trying to load its configuration.
                ruleContext.AddErrorResult(DataSourceNotExist(), parentLocation.AppendNew(TrendChartLocationTable.DataSourceIdProperty));
                return;
            }
            //检查通道信息
            var dataSampleContext = _model.DataSourceChannelInfoCollection?.FirstOrDefault(t => t.DataSourceId == _model.DataSourceSeqId);
            // Finds the channel info whose DataSourceId equals the model's DataSourceSeqId. If the
            // collection is null or holds no such entry, the method returns with no error and none
            // of the channel checks run.
            if (dataSampleContext == null)
            {
                return;
            }

            // Snapshot as a list so that index i here lines up with index i in the data sample's
            // channel array during the loops below.
            var configuration = dataSampleContext.ChannelItemInfoCollection.ToList();
            // Passes when any channel is in use and its DataType differs from the localized string
            // type name. For example, if the only in-use channels are string channels, this error
            // is added, but the checks still go on.
            if (!dataSampleContext.ChannelItemInfoCollection.Any(t => t.IsUse && !t.DataType.Equals(TrendChartChannelItemChecker.StringDataTypeToString)))
            {
                ruleContext.AddErrorResult(AtLeastOneChannelSelected(), parentLocation.AppendNew(TrendChartLocationTable.ChannelSettingsInfo));
            }

            // The data sample configuration is read from the current project rather than from
            // ruleContext. With no project open, the per-channel comparison is skipped.
            var hmiProject = HmiServices.ProjectService.CurrentProject;
            if (hmiProject != null)
            {
                var dataSource = hmiProject.Services.DataSampleService.GetDataSampleInfoByDataSampleId(_model.DataSourceId);
                // Serial and non-serial data samples keep their channel lists and EachPipeNum in
                // different objects, so the two branches mirror each other.
                if (dataSource.PropertyInfo.UseSerialAddress)
                {
                    // A count difference is reported, but the loop still runs. It compares only
                    // the positions that exist on both sides.
                    if (configuration.Count != dataSource.ChannelConfigInfo.ChannelInfos.Count())
                    {
                        ruleContext.AddErrorResult(DataSourceHasChanged(), parentLocation.AppendNew(TrendChartLocationTable.ChannelSettingsInfo));
                    }
                    var infos = dataSource.ChannelConfigInfo.ChannelInfos.ToArray();
                    for (var i = 0; i < configuration.Count; i++)
                    {
                        // Unused channels are ignored. The index guard skips extra configured
                        // channels: with 5 configured channels and 3 infos, indexes 3 and 4 are
                        // never compared.
                        if (configuration[i].IsUse && (i < infos.Length))
                        {
                            // An in-use channel whose source is a string cannot be charted, so the
                            // first one found is reported at its index and checking stops.
                            if (infos[i].ChannelType == DataType.String)
                            {
                                ruleContext.AddErrorResult(StringParser.Parse("${res:TrendChartChannelIllegal}"),
                                    parentLocation.AppendNew(TrendChartLocationTable.ChannelSettingsInfo)
                                        .AppendNew(TrendChartLocationTable.GetIndexLocationFrame(i)));
                                return;
                            }

                            // Type name, address text (both ignoring case), word count and pipe
                            // count must all still match the serial data sample. Any difference
                            // means the sample changed after the channel was set up.
                            if (!string.Equals(configuration[i].DataType, infos[i].ChannelType.ToDataTypeString(),
                                    StringComparison.OrdinalIgnoreCase) ||
                                configuration[i].WordCount != infos[i].WordCount ||
                                !string.Equals(configuration[i].Address, infos[i].Address,
                                    StringComparison.OrdinalIgnoreCase) ||
                                _model.EachPipeNum != dataSource.ChannelConfigInfo.EachPipeNum)
                            {
                                ruleContext.AddErrorResult(DataSourceHasChanged(),
                                    parentLocation.AppendNew(TrendChartLocationTable.ChannelSettingsInfo)
                                        .AppendNew(TrendChartLocationTable.GetIndexLocationFrame(i)));
                                return;
                            }

                            // Only a channel that matched its source reaches the item-level
                            // checks.
                            var checker = new TrendChartChannelItemChecker(configuration[i]);
                            checker.Check(ruleContext,
                                parentLocation.AppendNew(TrendChartLocationTable.ChannelSettingsInfo)
                                    .AppendNew(TrendChartLocationTable.GetIndexLocationFrame(i)));
                        }
                    }
                }
                else
                {
                    // Same rules as the serial branch, read from NonSerialInfo.
                    if (configuration.Count != dataSource.NonSerialInfo.ChannelInfos.Count())
                    {
                        ruleContext.AddErrorResult(DataSourceHasChanged(), parentLocation.AppendNew(TrendChartLocationTable.ChannelSettingsInfo));
                    }
                    var infos = dataSource.NonSerialInfo.ChannelInfos.ToArray();
                    for (var i = 0; i < configuration.Count; i++)
                    {
                        if (configuration[i].IsUse && (i < infos.Length))
                        {
                            if (infos[i].ChannelType == DataType.String)
                            {
                                ruleContext.AddErrorResult(StringParser.Parse("${res:TrendChartChannelIllegal}"),
                                    parentLocation.AppendNew(TrendChartLocationTable.ChannelSettingsInfo)
                                        .AppendNew(TrendChartLocationTable.GetIndexLocationFrame(i)));
                                return;
                            }

                            // Differs from the serial branch only in comparing the stored address
                            // with the source address's Abbreviation instead of a plain address
                            // string.
                            if (!string.Equals(configuration[i].DataType, infos[i].ChannelType.ToDataTypeString(),
                                    StringComparison.OrdinalIgnoreCase) ||
                                configuration[i].WordCount != infos[i].WordCount ||
                                !string.Equals(configuration[i].Address, infos[i].Address.Abbreviation,
                                    StringComparison.OrdinalIgnoreCase) ||
                                _model.EachPipeNum != dataSource.NonSerialInfo.EachPipeNum)
                            {
                                ruleContext.AddErrorResult(DataSourceHasChanged(),
                                    parentLocation.AppendNew(TrendChartLocationTable.ChannelSettingsInfo)
                                        .AppendNew(TrendChartLocationTable.GetIndexLocationFrame(i)));
                                return;
                            }

                            var checker = new TrendChartChannelItemChecker(configuration[i]);
                            checker.Check(ruleContext,
                                parentLocation.AppendNew(TrendChartLocationTable.ChannelSettingsInfo)
                                    .AppendNew(TrendChartLocationTable.GetIndexLocationFrame(i)));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The four helpers resolve a localized message from a resource key through StringParser on
        /// each call. The item checker and the rules above use them as error texts.
        /// </summary>
        public static string DataSourceNotExist()
        {
            return StringParser.Parse("${res:引用的数据采样不存在}");
        }

        public static string AtLeastOneDataSourceSelected()
        {
            return StringParser.Parse(("${res:FenviDor.Components.Parts.TrendChartPart.TrendChartChannel.SelectedDataSource}"));
        }

        public static string DataSourceHasChanged()
        {
            return StringParser.Parse(("${res:FenviDor.Components.Parts.TrendChartPart.TrendChartChannel.DataSourceHasChanged}"));
        }

        public static string AtLeastOneChannelSelected()
        {
            return StringParser.Parse(("${res:FenviDor.Components.Parts.TrendChartPart.TrendChartChannel.SelectedChannel}"));
        }
    }
}
