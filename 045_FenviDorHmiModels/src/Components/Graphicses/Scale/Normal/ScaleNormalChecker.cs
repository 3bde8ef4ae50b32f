/*
 * Runs the address rules on a scale's normal settings. Each address result the address provider
 * yields for the given location is checked against the shared rule context, at that result's own
 * location.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Graphicses.Scale;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Graphicses.Scale.Normal
{
	public class ScaleNormalChecker
	{
		#region Fields

		private readonly IScaleNormalModel _model;

		#endregion

		#region Constructors

		public ScaleNormalChecker([NotNull] IScaleNormalModel model)
		{
			if (model == null)
			{
				throw new ArgumentNullException("model");
			}

			this._model = model;
		}

		#endregion

		#region Implementation of ICanBeChecked

		/// <summary>
		/// Arguments are checked up front, so neither the provider nor AddressUtils receives a
		/// null.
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

			foreach (var addressSearchResult in new ScaleNormalAddressProvider(this._model).GetAddresses(parentLocation))
			{
				AddressUtils.Check(addressSearchResult.Address, ruleContext, addressSearchResult.Location);
			}
		}

		#endregion
	}
}
