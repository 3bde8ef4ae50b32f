/*
 * Validates a history data part's model against a rule context and records each problem as an
 * error result. Each error is tagged with a location built from HistoryDataLocationTable frames
 * under the caller's parent location. Check runs four passes in order: address checks, data source
 * presence, per-channel consistency with the current project's data sample, and title text library
 * references unless labels are used. The public static methods supply the message strings passed
 * to those error results, each by handing a resource reference to StringParser.Parse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Configurations.DataSample;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Models.Components.Parts.HistoryDataPart {
    /// <summary>
    /// Holds the part model and its channel display model, both required at construction; Check
    /// reads them to compare the grid rows with the referenced data sample.
    /// </summary>
    public class HistoryDataNormalChecker : IChecker {
        private readonly IHistoryDataNormalModel _model;
        private readonly IHistoryDataChannelDisplayModel _displayModel;

        public HistoryDataNormalChecker([NotNull] IHistoryDataNormalModel model, [NotNull] IHistoryDataChannelDisplayModel displayModel) {
            if (model == null) throw new ArgumentNullException("model");
            if (displayModel == null) throw new ArgumentNullException("displayModel");

            _model = model;
            _displayModel = displayModel;
        }

        /// <summary>
        /// Results are added to ruleContext and nothing is returned. Apart from the address checks,
        /// only the text library pass can add more than one GridSettings error per call; the
        /// channel pass adds at most one.
        /// </summary>
        public void Check(Hmi.Rule.IRuleContext ruleContext, FenviDor.Locating.Location parentLocation) {
            if (ruleContext == null) throw new ArgumentNullException("ruleContext");
            if (parentLocation == null) throw new ArgumentNullException("parentLocation");

            // Each address the provider yields comes with its own location, so address errors
            // point at that entry rather than at parentLocation.
            var provider = new HistoryDataNormalAddressProvider(_model);
            foreach (var info in provider.GetAddresses(parentLocation)) {
                AddressUtils.Check(info.Address, ruleContext, info.Location, false);
            }


            // An empty Guid means no data source was chosen. Only a non-empty id is looked up, so
            // the two errors never both fire, and both point at the DataSourceId frame.
            if (_model.DataSourceId == Guid.Empty) {
                ruleContext.AddErrorResult(TrendChartChannelChecker.AtLeastOneDataSourceSelected(), parentLocation.AppendNew(HistoryDataLocationTable.DataSourceIdProperty));
            } else if (!ruleContext.Services.DataSampleService.Exists(_model.DataSourceId)) {
                ruleContext.AddErrorResult(DataSourceNotExist(), parentLocation.AppendNew(HistoryDataLocationTable.DataSourceIdProperty));
            }

            IEnumerable<IHistoryDataTableModel> collection = _model.HistoryDataTableCollection;

            // Only rows of type Channel take part in the consistency pass. Their Count, including
            // rows whose IsUse is false, is what gets compared with the data sample's channel
            // count.
            List<IHistoryDataTableModel> historyChannelCollection =
                    collection.Where(p => p.HistoryDataTableType == HistoryDataTableTypes.Channel).ToList();

            // The data sample is read from the global current project, not from
            // ruleContext.Services. With no open project the whole channel pass is replaced by one
            // DataSourceNotExist error at GridSettings.
            if (HmiServices.ProjectService.CurrentProject != null) {
                IDataSampleModel dataSampleModel = HmiServices.ProjectService.CurrentProject.Services.DataSampleService.GetDataSampleInfoByDataSampleId(_model.DataSourceId);
                // A missing data sample or PropertyInfo skips the channel checks, and no error is
                // added here for that case.
                if (dataSampleModel != null && dataSampleModel.PropertyInfo != null) {
                    // Every failure inside this loop adds one figure or DataSourceHasChanged error
                    // and breaks, so later rows are not examined after the first problem.
                    foreach (IHistoryDataTableModel historyChannelItem in historyChannelCollection) {
                        if (historyChannelItem.IsUse) {
                            if (historyChannelItem.DataType != DataType.ASCII) {
                                // The total digits must fit the type's limit. If GetTypeMaxFigures
                                // gave 10, Integer 7 plus Decimal 4 is 11 and fails, while 6 plus
                                // 4 passes. ASCII rows skip this check.
                                if (historyChannelItem.Integer + historyChannelItem.Decimal > historyChannelItem.DataType.GetTypeMaxFigures()) {
                                    ruleContext.AddErrorResult(ChannelFigureError(), parentLocation.AppendNew(HistoryDataLocationTable.GridSettings));
                                    break;
                                }
                            }
                            // Serial and non-serial data samples keep their channel lists in
                            // different places and match rows differently: by ChannelId lookup
                            // here, and by one-based position in the else branch.
                            if (dataSampleModel.PropertyInfo.UseSerialAddress) {
                                IDataSampleChannelModel[] channelInfos = dataSampleModel.ChannelConfigInfo.ChannelInfos.ToArray();
                                // The counts don't change inside the loop, so a mismatch is caught
                                // at the first used row.
                                if (historyChannelCollection.Count != channelInfos.Length) {
                                    ruleContext.AddErrorResult(TrendChartChannelChecker.DataSourceHasChanged(), parentLocation.AppendNew(HistoryDataLocationTable.GridSettings));
                                    break;
                                }
                                IDataSampleChannelModel dataSampleChannelModel = channelInfos.FirstOrDefault(t => t.ChannelId == historyChannelItem.ChannelId);
                                ISimpleHistoryDataChannelModel simpleHistoryDataChannelModel = (_displayModel.SimpleHistoryDataChannels ?? Enumerable.Empty<ISimpleHistoryDataChannelModel>()).FirstOrDefault(t => t.ChannelId == historyChannelItem.ChannelId);
                                // A row passes only if both lookups found it and the address, data
                                // type, word count and the part's EachPipeNum all match the data
                                // sample. continue moves on to the next row; any difference falls
                                // through to the error.
                                if ((simpleHistoryDataChannelModel != null) && (dataSampleChannelModel != null)
                                        && (simpleHistoryDataChannelModel.ChannelAddress.Equals(dataSampleChannelModel.Address)) && historyChannelItem.DataType == dataSampleChannelModel.ChannelType
                                        && historyChannelItem.WordCount == dataSampleChannelModel.WordCount && this._model.EachPipeNum == dataSampleModel.ChannelConfigInfo.EachPipeNum) {
                                    continue;
                                }
                                ruleContext.AddErrorResult(TrendChartChannelChecker.DataSourceHasChanged(), parentLocation.AppendNew(HistoryDataLocationTable.GridSettings));
                                break;
                            } else {
                                var nonSerialInfoChannelInfos = dataSampleModel.NonSerialInfo.ChannelInfos.ToArray();
                                if (historyChannelCollection.Count != nonSerialInfoChannelInfos.Length) {
                                    ruleContext.AddErrorResult(TrendChartChannelChecker.DataSourceHasChanged(), parentLocation.AppendNew(HistoryDataLocationTable.GridSettings));
                                    break;
                                }
                                // ChannelId is a one-based index into the non-serial list. With 4
                                // channels, ids 1 to 4 are valid and id 3 reads element 2; this
                                // range check keeps the array access in bounds.
                                if (historyChannelItem.ChannelId < 1 || historyChannelItem.ChannelId > nonSerialInfoChannelInfos.Length) {
                                    ruleContext.AddErrorResult(TrendChartChannelChecker.DataSourceHasChanged(), parentLocation.AppendNew(HistoryDataLocationTable.GridSettings));
                                    break;
                                }
                                IDataSampleChannelNonSerialItemModel dataSampleChannelModel = nonSerialInfoChannelInfos[historyChannelItem.ChannelId - 1];
                                ISimpleHistoryDataChannelModel simpleHistoryDataChannelModel = (_displayModel.SimpleHistoryDataChannels ?? Enumerable.Empty<ISimpleHistoryDataChannelModel>()).FirstOrDefault(t => t.ChannelId == historyChannelItem.ChannelId);
                                // This applies the same match as the serial branch, except that
                                // the display address is compared with the Abbreviation of the
                                // data sample's address.
                                if (historyChannelCollection.Count != dataSampleModel.NonSerialInfo.ChannelInfos.Count() || simpleHistoryDataChannelModel == null || dataSampleChannelModel == null
                                        || !simpleHistoryDataChannelModel.ChannelAddress.Equals(dataSampleChannelModel.Address.Abbreviation)
                                        || historyChannelItem.DataType != dataSampleChannelModel.ChannelType || historyChannelItem.WordCount != dataSampleChannelModel.WordCount
                                        || this._model.EachPipeNum != dataSampleModel.NonSerialInfo.EachPipeNum) {
                                    ruleContext.AddErrorResult(TrendChartChannelChecker.DataSourceHasChanged(), parentLocation.AppendNew(HistoryDataLocationTable.GridSettings));
                                    break;
                                }
                            }
                        }
                    }
                }
            } else {
                ruleContext.AddErrorResult(DataSourceNotExist(), parentLocation.AppendNew(HistoryDataLocationTable.GridSettings));
            }

            // When labels are used, title text library entries are not checked, so the method ends
            // here.
            if (_model.IsUseLable) return;

            // This pass walks every row of any table type, not only channels, and doesn't break.
            // Each used row with an empty or unknown title adds its own error.
            foreach (var item in collection) {
                if (item.IsUse && item.TitleTxtLibId.IsEmpty()) {
                    ruleContext.AddErrorResult(TextLibItemCannotBeEmpty(), parentLocation.AppendNew(HistoryDataLocationTable.GridSettings));
                } else if (item.IsUse && !ruleContext.Services.TextLibraryService.Items.Contains(item.TitleTxtLibId)) {
                    ruleContext.AddErrorResult(TextLibItemNotExist(), parentLocation.AppendNew(HistoryDataLocationTable.GridSettings));
                }
            }
        }

        public static string DataSourceNotExist() {
            return StringParser.Parse("${res:引用的数据采样不存在}");
        }

        public static string DataSourceHasChanged() {
            return StringParser.Parse("${res:FenviDor.Components.Parts.TrendChartPart.TrendChartChannel.DataSourceHasChanged}");
        }

        public static string TextLibItemCannotBeEmpty() {
            return StringParser.Parse("${res:请选择一个文本库条目。}");
        }

        public static string TextLibItemNotExist() {
            return StringParser.Parse("${res:引用的文本库条目不存在。}");
        }

        public static string ChannelFigureError() {
            return StringParser.Parse("${res:FenviDor.Components.DataSample.FigureError}");
        }

        public static string HistoryWithStatisticsError() {
            return StringParser.Parse("${res:FenviDor.Components.AlertAndEvent.HistoryWithStatisticsError}");
        }
    }
}
