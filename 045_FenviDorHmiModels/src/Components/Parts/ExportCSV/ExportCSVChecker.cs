/*
 * Runs the address rules over each register that the CSV export part currently uses, and reports
 * every problem at that register's own location. The choice of active addresses comes from
 * ExportCSVAddressProvider, so listing and checking share one set of enabling rules.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.ExportCSV;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.ExportCSV
{
    public class ExportCSVChecker : IChecker
    {
        private readonly IExportCSVModel _model;

        public ExportCSVChecker([NotNull] IExportCSVModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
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

            // A disabled export is not checked at all, so registers behind a switched-off export
            // produce no results.
            if (!_model.IsExportCSV)
            {
                return;
            }

            foreach (var item in new ExportCSVAddressProvider(_model).GetAddresses(parentLocation))
            {
                AddressUtils.Check(item.Address, ruleContext, item.Location, false);
            }
        }
    }
}
