/*
 * Runs rule checks on the addresses of a normal pie chart part. Check builds a
 * PieChartNormalAddressProvider over the stored model, enumerates the addresses it yields under
 * the given parent location, and hands each one, with its own location and the shared rule
 * context, to AddressUtils.Check.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.PieChartPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.PieChartPart
{
    public class PieChartNormalChecker : IChecker
    {
        private readonly IPieChartNormalModel _model;

        public PieChartNormalChecker([NotNull] IPieChartNormalModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        /// <summary>
        /// Both arguments are tested for null before any address is read, so a null argument throws
        /// ArgumentNullException and no address is checked.
        /// </summary>
        public void Check([NotNull] IRuleContext ruleContext, [NotNull] Location parentLocation)
        {
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }
            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }
            // A new provider is built on each call from the stored model, so the addresses checked
            // are those the model holds when Check runs.
            var provider = new PieChartNormalAddressProvider(_model);
            foreach (AddressSearchResult result in provider.GetAddresses(parentLocation))
            {
                AddressUtils.Check(result.Address, ruleContext, result.Location, false);
            }
        }
    }
}
