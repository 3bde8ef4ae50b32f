/*
 * Validates a normal trend chart's addresses. Both arguments are null-checked, then each address
 * that TrendChartNormalAddressProvider yields, with its location under parentLocation, is passed
 * to AddressUtils.Check. Addresses of features switched off in the model are not yielded and so
 * are not validated.
 */
using System;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Components.Parts.TrendChartPart.TrendChartNormal;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartNormal
{
    public class TrendChartNormalChecker : IChecker
    {
        private readonly ITrendChartNormalModel _model;

        public TrendChartNormalChecker([NotNull]ITrendChartNormalModel model)
        {
            if (model == null) throw new ArgumentNullException("model");
            _model = model;
        }

        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null) throw new ArgumentNullException("ruleContext");
            if (parentLocation == null) throw new ArgumentNullException("parentLocation");
            // A new provider is built on each call, so the enabled features are read from the
            // model at check time.
            foreach (var address in new TrendChartNormalAddressProvider(_model)
                .GetAddresses(parentLocation))
            {
                AddressUtils.Check(address.Address, ruleContext, address.Location, false);
            }
        }
    }
}
