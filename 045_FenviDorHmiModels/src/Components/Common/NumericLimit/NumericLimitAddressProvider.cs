/*
 * Gives the writable addresses held by a numeric limit model's minimum and maximum variables, but
 * only while the model's UseLimit flag is set. Listing and search both wrap MinLimit, then
 * MaxLimit, in a new VariableAddressProvider. Search also adds a min or max segment to the parent
 * location. Replacement instead gets the address through a location manager built on the same
 * model.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.Recipe.RecipeSetting;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.Variable;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Common.NumericLimit
{
	internal class NumericLimitAddressProvider : AddressProvider
	{
		#region Private Fields

		private readonly INumericLimitData _model;

		#endregion

		#region Public Constructors

		public NumericLimitAddressProvider(INumericLimitData model)
		{
			// A null model is rejected here, so the other members read it without checks.
			_model = model ?? throw new ArgumentNullException(nameof(model));
		}

		#endregion

		#region Public Methods

		public override IEnumerable<IWritableAddress> GetAddresses()
		{
			var addresses = new List<IWritableAddress>();

			// When UseLimit is false the list comes back empty, even if the limit variables hold
			// addresses.
			if (_model.UseLimit)
			{
				addresses.AddRange(new VariableAddressProvider(_model.MinLimit).GetAddresses());
				addresses.AddRange(new VariableAddressProvider(_model.MaxLimit).GetAddresses());
			}

			return addresses;
		}

		#endregion

		#region Protected Methods

		protected override IEnumerable<AddressSearchResult> FindAddressesCore([NotNull] Location parentLocation, [NotNull] Func<IAddress, bool> filter)
		{
			var searchResults = new List<AddressSearchResult>();

			if (parentLocation == null)
			{
				throw new ArgumentNullException(nameof(parentLocation));
			}

			if (_model.UseLimit)
			{
				// Each child location is the parent plus a MinLimit or MaxLimit entry, so min and
				// max results stay apart.
				searchResults.AddRange(new VariableAddressProvider(_model.MinLimit).FindAddresses(
					parentLocation.AppendNew(NumericLimitLocationTable.MinLimit), filter));

				searchResults.AddRange(new VariableAddressProvider(_model.MaxLimit).FindAddresses(
					parentLocation.AppendNew(NumericLimitLocationTable.MaxLimit), filter));
			}

			return searchResults;
		}

		protected override IAddress ReplaceAddressCore([NotNull] LocatingContext locatingContext, [NotNull] AddressReplaceOptions options)
		{
			// The locating context decides which address the location manager returns for
			// replacement.
			return options.Replace(new NumericLimitLocaionManager(_model)
				.GetData<IWritableAddress>(locatingContext), null);
		}

		#endregion
	}
}
