/*
 * Validates a normal single selector during rule checking. Each address it exposes is checked at
 * its own location, and a sampling-history source must name a data sample that exists in the
 * project's data-sample service. Problems are added to the rule context as error results instead
 * of being thrown, so one check can report several errors.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Configurations.DataSample;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart.Normal;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Normal
{
    public class SingleSelectorNormalChecker : IChecker
    {
        private readonly ISingleSelectorNormalModel _model;

        public SingleSelectorNormalChecker([NotNull] ISingleSelectorNormalModel model)
        {
            _model = model ?? throw new ArgumentNullException("model");
        }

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

            // A new address provider yields each address paired with its location, so any error is
            // attached to the exact property that caused it.
            foreach (var pair in new SingleSelectorNormalAddressProvider(_model).GetAddresses(parentLocation))
            {
                AddressUtils.Check(pair.Address, ruleContext, pair.Location);
            }

            if (_model.DataSourceRootType == DataSourceRootType.SamplingHistory)
            {
                // A null or empty sample id means no data source was chosen. The existence check
                // runs only when an id is present, so the .Value below always has a value.
                if (_model.SampleId == null || _model.SampleId == Guid.Empty)
                {
                    // Both sampling errors are placed under the SamplingHistory frame followed by
                    // the trend chart's data-source-id frame, and they reuse the trend chart
                    // channel checker's messages.
                    ruleContext.AddErrorResult(TrendChartChannelChecker.AtLeastOneDataSourceSelected(),
                        parentLocation.AppendNew(SingleSelectorNormalLocationTable.SamplingHistory)
                            .AppendNew(TrendChartLocationTable.DataSourceIdProperty));
                }
                else
                {
                    IReadonlyDataSampleService service = ruleContext.Services.DataSampleService;

                    if (!service.Exists(_model.SampleId.Value))
                    {
                        ruleContext.AddErrorResult(TrendChartChannelChecker.DataSourceNotExist(),
                            parentLocation.AppendNew(SingleSelectorNormalLocationTable.SamplingHistory)
                                .AppendNew(TrendChartLocationTable.DataSourceIdProperty));
                    }
                }
            }
        }
    }
}
