/*
 * Checks a trend chart's scale settings and adds error results to a rule context. Each error is
 * tied to the parent location plus a TrendChartLocationTable frame. Check runs in order: a clash
 * test for custom Y bounds, an address check over every address TrendChartScaleAddressProvider
 * yields, then, in channel mode, checks of the chosen channel against the project's data sample.
 * The channel checks stop at the first error they add. The static helpers turn resource references
 * into message texts.
 */
using System;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SamplingChannel;
using FenviDor.Hmi.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Components.Parts.TrendChartPart.TrendChartScale;
using FenviDor.Hmi.Configurations.DataSample;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartScale
{
    public class TrendChartScaleChecker : IChecker
    {
        /// <summary>
        /// Set once in the constructor and never null afterwards.
        /// </summary>
        readonly ITrendChartScaleModel _model;
        /// <summary>
        /// Supplies the sample id and the Configures list used for the "channel in use" test.
        /// </summary>
        readonly ISamplingChannel _channelModel;

        /// <summary>
        /// Both arguments are required; channelModel is tested first, and a null one throws
        /// ArgumentNullException.
        /// </summary>
        public TrendChartScaleChecker([NotNull]ITrendChartScaleModel model, [NotNull]ISamplingChannel channelModel)
        {
            _channelModel = channelModel;
            if (_channelModel == null)
                throw new ArgumentNullException("channelModel");
            _model = model;
            if (_model == null)
                throw new ArgumentNullException("model");
        }

        /// <summary>
        /// A null context or location throws before any check runs; otherwise results are only
        /// appended, nothing is returned.
        /// </summary>
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null)
                throw new ArgumentNullException("ruleContext");
            if (parentLocation == null)
                throw new ArgumentNullException("parentLocation");
            // Both bounds being variables with the same non-empty abbreviation is a conflict. It
            // is reported once, at the CustomMinimum location. Two constants, or two different
            // variables, add nothing.
            if (_model.IsScaleY && _model.YScaleValueType == TrendChartYScaleValueType.Custom)
            {
                if (_model.Minimum.Type == NumberType.Variable && _model.Maximum.Type == NumberType.Variable && !string.IsNullOrEmpty(_model.Minimum.Variable.Abbreviation) && !string.IsNullOrEmpty(_model.Maximum.Variable.Abbreviation) && _model.Minimum.Variable.Abbreviation == _model.Maximum.Variable.Abbreviation)
                    ruleContext.AddErrorResult(AddressConflicted(), parentLocation.AppendNew(TrendChartLocationTable.CustomMinimum));
            }

            // Runs in every scale mode; each search result carries its own location, so address
            // errors point at the field that holds the address.
            var addressProvider = new TrendChartScaleAddressProvider(_model);
            foreach (AddressSearchResult searchResult in addressProvider.GetAddresses(parentLocation))
                AddressUtils.Check(searchResult.Address, ruleContext, searchResult.Location, false);

            if (_model.IsScaleY && _model.YScaleValueType == TrendChartYScaleValueType.Channel)
            {
                // ChannelValue is a 1-based channel number, so 0 or less is an error and ends the
                // check.
                if (_model.ChannelValue <= 0)
                {
                    ruleContext.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.TrendChartPart.TrendChartScaleView.ChannelValueNotEmpty}"), parentLocation.AppendNew(TrendChartLocationTable.ChannelValue));
                    return;
                }

                // With no open project or no sample id, the remaining channel checks are skipped
                // and add nothing.
                if (HmiServices.ProjectService.CurrentProject == null || _channelModel == null || !_channelModel.SampleId.HasValue)
                    return;
                IDataSampleModel dataSampleInfo = HmiServices.ProjectService.CurrentProject.Services.DataSampleService.GetDataSampleInfoByDataSampleId(_channelModel.SampleId.Value);
                if (dataSampleInfo == null) return;

                // Serial and non-serial samples keep their channel lists in different places; both
                // branches run the same three checks in the same order.
                if (dataSampleInfo.PropertyInfo.UseSerialAddress)
                {
                    var channelInfos = dataSampleInfo.ChannelConfigInfo.ChannelInfos.ToList();
                    // With 4 channels, ChannelValue 5 is reported here, while ChannelValue 4
                    // passes and reads index 3 below.
                    if (channelInfos.Count < _model.ChannelValue)
                    {
                        ruleContext.AddErrorResult(ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.TrendChartPart.TrendChartScaleView.ChannelValueNotExist}"), parentLocation.AppendNew(TrendChartLocationTable.ChannelValue));
                        return;
                    }

                    // Finds the Configures entry whose Id equals ChannelValue; Enumerable.First
                    // throws InvalidOperationException when no entry has that Id.
                    if (!_channelModel.Configures.First(p => p.Id == _model.ChannelValue).IsUse)
                    {
                        ruleContext.AddErrorResult(ChannelMustBeUsed(),
                            parentLocation.AppendNew(TrendChartLocationTable.ChannelValue));
                        return;
                    }

                    // ChannelValue - 1 turns the 1-based number into a list index, which the count
                    // check above keeps in range.
                    if (channelInfos[_model.ChannelValue - 1].ChannelType == DataType.String)
                    {
                        ruleContext.AddErrorResult(ChannelTypeCannotBeString(),
                            parentLocation.AppendNew(TrendChartLocationTable.ChannelValue));
                        return;
                    }
                }
                else
                {
                    var channelInfos = dataSampleInfo.NonSerialInfo.ChannelInfos.ToList();
                    if (channelInfos.Count < _model.ChannelValue)
                    {
                        ruleContext.AddErrorResult(ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.TrendChartPart.TrendChartScaleView.ChannelValueNotExist}"), parentLocation.AppendNew(TrendChartLocationTable.ChannelValue));
                        return;
                    }

                    if (!_channelModel.Configures.First(p => p.Id == _model.ChannelValue).IsUse)
                    {
                        ruleContext.AddErrorResult(ChannelMustBeUsed(),
                            parentLocation.AppendNew(TrendChartLocationTable.ChannelValue));
                        return;
                    }

                    if (channelInfos[_model.ChannelValue - 1].ChannelType == DataType.String)
                    {
                        ruleContext.AddErrorResult(ChannelTypeCannotBeString(),
                            parentLocation.AppendNew(TrendChartLocationTable.ChannelValue));
                    }
                }
            }
        }

        /// <summary>
        /// Each helper resolves a resource reference through StringParser.Parse and returns the
        /// localized message text.
        /// </summary>
        public static string AddressConflicted()
        {
            return StringParser.Parse("${res:FenviDor.Components.Parts.TrendChartPart.TrendChartScaleView.ChannelMin_MaxVariable}");
        }

        public static string ChannelMustBeUsed()
        {
            return StringParser.Parse("${res:ChannelMustBeUsed}");
        }

        public static string ChannelTypeCannotBeString()
        {
            return StringParser.Parse("${res:ChannelTypeCannotBeString}");
        }

        public static string MinValueOutofRange()
        {
            return StringParser.Parse("${res:MinValueOutofRange}");
        }

        public static string MaxValueOutofRange()
        {
            return StringParser.Parse("${res:MaxValueOutofRange}");
        }
    }
}
