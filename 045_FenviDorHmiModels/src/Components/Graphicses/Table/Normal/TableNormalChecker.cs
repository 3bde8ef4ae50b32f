/*
 * Runs the address rules on a table's normal settings. It asks TableNormalAddressProvider for the
 * addresses under parentLocation and checks each one at the location the provider reports.
 */
#region

using System;
using FenviDor.Hmi.Components.Graphicses.Table.Normal;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Graphicses.Table.Normal;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using Torvoto.Annotations;

#endregion

namespace FenviDor.Hmi.Models.Components.Graphicses.Table.Normal
{
	public class TableNormalChecker : IChecker
    {
		private readonly ITableNormalModel _model;

		public TableNormalChecker([NotNull] ITableNormalModel model)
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
            // Each result carries both the address and its location, so rule findings point at the
            // exact frame path.
            foreach (var result in new TableNormalAddressProvider(_model).GetAddresses(parentLocation))
			{
				AddressUtils.Check(result.Address, ruleContext, result.Location);
			}
			 
        }
    }
}
