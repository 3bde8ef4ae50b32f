/*
 * Validates a sampling channel and adds errors to an IRuleContext, each located under the given
 * parent location. It first checks every address from SamplingChannelAddressProvider. It then
 * requires a sample id that is set, non-empty and known to the rule context's data sample service.
 * When configures exist, it reads the channel table of the current project's data sample, choosing
 * serial or non-serial channel infos by UseSerialAddress. For each used configure it flags string
 * channels, constant bounds outside the channel type's range, a minimum not below the maximum, and
 * min and max variables with the same abbreviation.
 */
using System;
using System.ComponentModel;
using System.Linq;

using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Parts.SamplingChannel;
using FenviDor.Hmi.Configurations.DataSample;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartScale;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Hmi.Services;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SamplingChannel
{
    /// <summary>
    /// 通道检查器
    /// </summary>
    public class SamplingChannelChecker : IChecker
    {
        private readonly ISamplingChannel _model;

        /// <summary>
        /// 初始化<see cref="SamplingChannelChecker"/>类的新实例
        /// </summary>
        public SamplingChannelChecker(ISamplingChannel model)
        {
            _model = model ?? throw new ArgumentNullException(nameof(model));
        }

        /// <summary>
        /// 检查
        /// </summary>
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null)
            {
                throw new ArgumentNullException(nameof(ruleContext));
            }
            if (parentLocation == null)
            {
                throw new ArgumentNullException(nameof(parentLocation));
            }

            // Address checks run first, and each address is checked at the location its search
            // result carries.
            foreach (AddressSearchResult searchResult in new SamplingChannelAddressProvider(_model).GetAddresses(parentLocation))
            {
                AddressUtils.Check(searchResult.Address, ruleContext, searchResult.Location);
            }
            // A null id and Guid.Empty are both reported as no data source selected.
            if (!_model.SampleId.HasValue || _model.SampleId == Guid.Empty)
            {
                ruleContext.AddErrorResult(TrendChartChannelChecker.AtLeastOneDataSourceSelected(), parentLocation.AppendNew(TrendChartLocationTable.DataSourceIdProperty));
            }
            else
            {
                IReadonlyDataSampleService dss = ruleContext.Services.DataSampleService;
                // Existence is checked through the rule context's service, while the channel
                // tables below come from HmiServices' current project.
                if (!dss.Exists(_model.SampleId.Value))
                {
                    ruleContext.AddErrorResult(TrendChartChannelChecker.DataSourceNotExist(), parentLocation.AppendNew(TrendChartLocationTable.DataSourceIdProperty));
                }
                else if (_model.Configures.Any())
                {
                    // With no current project, or no info for this id, the configure checks are
                    // skipped silently; returning ends Check because nothing follows.
                    var dataSampleInfo = HmiServices.ProjectService.CurrentProject?.Services.DataSampleService.GetDataSampleInfoByDataSampleId(_model.SampleId.Value);
                    if (dataSampleInfo == null)
                    {
                        return;
                    }
                    // Both tables are materialized once, so every configure is bounds-checked
                    // against the same arrays.
                    var serialSampleInfo = dataSampleInfo.ChannelConfigInfo.ChannelInfos.ToArray();
                    var nonSerialSampleInfo = dataSampleInfo.NonSerialInfo.ChannelInfos.ToArray();
                    foreach (var config in _model.Configures)
                    {
                        if (dataSampleInfo.PropertyInfo.UseSerialAddress)
                        {
                            // Config Ids are 1-based: Id 3 needs at least 3 channels and reads
                            // index 2. An Id past the table skips the whole configure, including
                            // the range checks below.
                            if (serialSampleInfo.Length < config.Id)
                            {
                                continue;
                            }

                            // The string-type error is located at the channel settings as a whole,
                            // not at the configure's index.
                            if (config.IsUse && serialSampleInfo[config.Id - 1].ChannelType == DataType.String)
                            {
                                ruleContext.AddErrorResult(TrendChartScaleChecker.ChannelTypeCannotBeString(),
                                    parentLocation.AppendNew(TrendChartLocationTable.ChannelSettingsInfo));
                            }
                        }
                        else
                        {
                            if (nonSerialSampleInfo.Length < config.Id)
                            {
                                continue;
                            }

                            if (config.IsUse && nonSerialSampleInfo[config.Id - 1].ChannelType == DataType.String)
                            {
                                ruleContext.AddErrorResult(TrendChartScaleChecker.ChannelTypeCannotBeString(),
                                    parentLocation.AppendNew(TrendChartLocationTable.ChannelSettingsInfo));
                            }
                        }
                        // Range and conflict checks apply only to used configures.
                        if (config.IsUse)
                        {
                            // The channel type is looked up by the config's Id; error locations
                            // use the config's position in Configures.
                            int index = _model.Configures.ToList().IndexOf(config);
                            // Looks the type up again with the same 0-based index and the same
                            // serial or non-serial table choice, so the bounds check above covers
                            // this access.
                            var valueType = GetDataTypeByChannelId(config.Id - 1, _model.SampleId.Value);
                            if (valueType == DataType.String)
                            {
                                // A string channel skips this config's range checks; later configs
                                // are still examined.
                                continue;
                            }
                            // The limits come back boxed in differing numeric types, so every
                            // comparison converts both sides to double. For example, an Int16
                            // channel with constant min -40000 gives -40000 < -32768 and reports
                            // MinValueOutofRange.
                            GetMaxMinValue(out var min, out var max, valueType);
                            // Only constant bounds are compared with the type range; a variable
                            // bound is skipped here.
                            if (config.ChannelSetting.MinValue.VariableType == VariableType.Constant && Convert.ToDouble(config.ChannelSetting.MinValue.Constant) < Convert.ToDouble(min))
                            {
                                ruleContext.AddErrorResult(TrendChartScaleChecker.MinValueOutofRange(),
                                    parentLocation.AppendNew(TrendChartLocationTable.ChannelSettingsInfo)
                                        .AppendNew(TrendChartLocationTable.GetIndexLocationFrame(index))
                                        .AppendNew(TrendChartLocationTable.ChannelMinMax));
                            }
                            if (config.ChannelSetting.MaxValue.VariableType == VariableType.Constant && Convert.ToDouble(config.ChannelSetting.MaxValue.Constant) > Convert.ToDouble(max))
                            {
                                ruleContext.AddErrorResult(TrendChartScaleChecker.MaxValueOutofRange(),
                                    parentLocation.AppendNew(TrendChartLocationTable.ChannelSettingsInfo)
                                        .AppendNew(TrendChartLocationTable.GetIndexLocationFrame(index))
                                        .AppendNew(TrendChartLocationTable.ChannelMinMax));
                            }
                            // Equality also fails: constants 10 and 10 report CompareTwoDataModel.
                            // The variable comparison below runs only when both bounds are
                            // variables.
                            if ((config.ChannelSetting.MinValue.VariableType == VariableType.Constant && config.ChannelSetting.MaxValue.VariableType == VariableType.Constant && Convert.ToDouble(config.ChannelSetting.MinValue.Constant) >= Convert.ToDouble(config.ChannelSetting.MaxValue.Constant)))
                            {
                                ruleContext.AddErrorResult(TrendChartChannelItemChecker.CompareTwoDataModel,
                                    parentLocation.AppendNew(TrendChartLocationTable.ChannelSettingsInfo)
                                        .AppendNew(TrendChartLocationTable.GetIndexLocationFrame(index))
                                        .AppendNew(TrendChartLocationTable.ChannelMinMax));
                            }
                            else if (config.ChannelSetting.MinValue.VariableType == VariableType.Variable && config.ChannelSetting.MaxValue.VariableType == VariableType.Variable)
                            {
                                INewAddress minVariable = config.ChannelSetting.MinValue.Variable;
                                INewAddress maxVariable = config.ChannelSetting.MaxValue.Variable;
                                // Abbreviations are compared as strings. Two null variables both
                                // yield null, which compares equal and is not "??", so that case
                                // also reports a conflict.
                                string minAbbreviation = minVariable == null ? null : AddressHelper.GetAbbreviation(minVariable, ruleContext.Services.DeviceService, ruleContext.Services.AddressLabelService, 0u, false, "");
                                string maxAbbreviation = maxVariable == null ? null : AddressHelper.GetAbbreviation(maxVariable, ruleContext.Services.DeviceService, ruleContext.Services.AddressLabelService, 0u, false, "");
                                // An abbreviation of "??" is excluded from the conflict test.
                                if (minAbbreviation == maxAbbreviation && minAbbreviation != "??")
                                {
                                    ruleContext.AddErrorResult(TrendChartScaleChecker.AddressConflicted(),
                                        parentLocation.AppendNew(TrendChartLocationTable.ChannelSettingsInfo)
                                            .AppendNew(TrendChartLocationTable.GetIndexLocationFrame(index))
                                            .AppendNew(TrendChartLocationTable.ChannelMinMax));
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps a channel data type to its allowed constant range as boxed values. BCD16 allows 0
        /// to 9999 and BCD32 allows 0 to 99999999, matching four and eight decimal digits. Float is
        /// limited to plus or minus 1e9, and Double to the long range converted to double. Any
        /// other type, such as String, throws InvalidEnumArgumentException, so Check skips string
        /// channels before calling this.
        /// </summary>
        private static void GetMaxMinValue(out object min, out object max, DataType dataType)
        {
            switch (dataType)
            {
                case DataType.UInt16:
                    min = (ushort)0;
                    max = ushort.MaxValue;
                    break;
                case DataType.Int16:
                    min = short.MinValue;
                    max = short.MaxValue;
                    break;
                case DataType.UInt32:
                    min = 0u;
                    max = uint.MaxValue;
                    break;
                case DataType.Int32:
                    min = int.MinValue;
                    max = int.MaxValue;
                    break;
                case DataType.BCD16:
                    min = (ushort)0;
                    max = 9999;
                    break;
                case DataType.BCD32:
                    min = (ushort)0;
                    max = 99999999;
                    break;
                case DataType.Float:
                    min = Convert.ToSingle(-1000000000);
                    max = Convert.ToSingle(1000000000);
                    break;
                case DataType.Double:
                    min = Convert.ToDouble(long.MinValue);
                    max = Convert.ToDouble(long.MaxValue);
                    break;
                case DataType.UInt64:
                    min = 0UL;
                    max = ulong.MaxValue;
                    break;
                case DataType.Int64:
                    min = long.MinValue;
                    max = long.MaxValue;
                    break;
                default:
                    throw new InvalidEnumArgumentException(nameof(dataType), (int)dataType, typeof(DataType));
            }
        }

        /// <summary>
        /// Reads the channel type at a 0-based index from the current project's data sample, using
        /// the same serial or non-serial choice as Check. This method does not bounds-check the
        /// index; Check calls it only after its Id bounds check.
        /// </summary>
        private static DataType GetDataTypeByChannelId(int index, Guid sampleId)
        {

            var sampleInfo = HmiServices.ProjectService.CurrentProject
                ?.Services
                .DataSampleService
                .GetDataSampleInfoByDataSampleId(sampleId);
            if (sampleInfo == null)
            {
                // With no project or sample info it falls back to UInt16, so the range checks use
                // 0 to 65535.
                return DataType.UInt16;
            }

            if (!sampleInfo.PropertyInfo.UseSerialAddress)
            {
                var nonSerialInfos = sampleInfo.NonSerialInfo.ChannelInfos.ToArray();
                return nonSerialInfos[index].ChannelType;
            }

            var channelInfos = sampleInfo.ChannelConfigInfo.ChannelInfos.ToArray();
            return channelInfos[index].ChannelType;


        }
    }
}
