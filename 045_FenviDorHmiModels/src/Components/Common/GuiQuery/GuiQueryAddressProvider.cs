/*
 * Exposes the addresses held by an IGuiQuery model for enumeration, search and replacement.
 * GetAddresses and FindAddressesCore pick the same addresses. When UseQuery is false they return
 * an empty list. Otherwise they return the addresses for the current QureyType, then
 * TriggerAddress and SearchAddress. Each address is wrapped in
 * NewAddressToWriteableAddressAdapter, and the search also gives each one a child location from
 * GuiQueryLocationTable under the parent location.
 */
using System;
using System.Collections.Generic;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.Recipe.Query;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using SearchType = FenviDor.Hmi.Components.Parts.HistoryDataPart.SearchType;

namespace FenviDor.Hmi.Models.Components.Common.GuiQuery
{
	public class GuiQueryAddressProvider : AddressProvider
	{
		/// <summary>
		/// The model is read again on every call, so results follow its current UseQuery and
		/// QureyType values.
		/// </summary>
		private readonly IGuiQuery _model;

		public GuiQueryAddressProvider(IGuiQuery model)
		{
			if (model == null) throw new ArgumentNullException("model");

			_model = model;
		}

		public override IEnumerable<IWritableAddress> GetAddresses()
		{
			List<IWritableAddress> list = new List<IWritableAddress>();
			if (_model.UseQuery)
			{
				// Example: Keyword yields KeywordSearchAddress, TriggerAddress, SearchAddress in
				// that order; MultiSearchCondition yields four entries; any other type yields only
				// the last two.
				if (_model.QureyType == SearchType.JobDisplay)
					list.Add(new NewAddressToWriteableAddressAdapter(_model.ControlAddress));

				if (_model.QureyType == SearchType.Keyword)
					list.Add(new NewAddressToWriteableAddressAdapter(_model.KeywordSearchAddress));

				if (_model.QureyType == SearchType.MultiSearchCondition)
				{
					list.Add(new NewAddressToWriteableAddressAdapter(_model.SearchExtensionAddress));
					list.Add(new NewAddressToWriteableAddressAdapter(_model.ParameterAddress));
				}

				list.Add(new NewAddressToWriteableAddressAdapter(_model.TriggerAddress));
				list.Add(new NewAddressToWriteableAddressAdapter(_model.SearchAddress));
			}

			return list;
		}

		protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
		{
			List<AddressSearchResult> list = new List<AddressSearchResult>();
			// This check runs before UseQuery is tested, so a null parent throws even when the
			// query is disabled.
			if (parentLocation == null) { throw new ArgumentNullException("parentLocation"); }
			if (_model.UseQuery)
			{
				if (_model.QureyType == SearchType.JobDisplay)
					list.AddRange(AddressUtils.FindAddress(new NewAddressToWriteableAddressAdapter(_model.ControlAddress), parentLocation.AppendNew(GuiQueryLocationTable.ControlAddress), filter));

				if (_model.QureyType == SearchType.Keyword)
					list.AddRange(AddressUtils.FindAddress(new NewAddressToWriteableAddressAdapter(_model.KeywordSearchAddress), parentLocation.AppendNew(GuiQueryLocationTable.KeywordSearchAddress), filter));

				if (_model.QureyType == SearchType.MultiSearchCondition)
				{
					list.AddRange(AddressUtils.FindAddress(new NewAddressToWriteableAddressAdapter(_model.SearchExtensionAddress), parentLocation.AppendNew(GuiQueryLocationTable.SearchExtensionAddress), filter));
					list.AddRange(AddressUtils.FindAddress(new NewAddressToWriteableAddressAdapter(_model.ParameterAddress), parentLocation.AppendNew(GuiQueryLocationTable.ParameterAddress), filter));
				}

				// Trigger and search addresses are included for every query type, in the same
				// order as GetAddresses.
				list.AddRange(AddressUtils.FindAddress(new NewAddressToWriteableAddressAdapter(_model.TriggerAddress), parentLocation.AppendNew(GuiQueryLocationTable.TriggerAddress), filter));
				list.AddRange(AddressUtils.FindAddress(new NewAddressToWriteableAddressAdapter(_model.SearchAddress), parentLocation.AppendNew(GuiQueryLocationTable.SearchAddress), filter));
			}
			return list;
		}

		protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
		{
			// A new GuiQueryLocationManager over the model resolves the address at the context's
			// location on every call, and options.Replace receives it with a null second argument.
			return options.Replace(new GuiQueryLocationManager(_model).GetData<IWritableAddress>(locatingContext), null);
		}
	}
}
