/*
 * Exposes a data-transmission notice's addresses to generic address handling: listing, searching
 * and replacing them. Each of the four addresses (bit and word, before and after) counts only
 * while its matching enable flag on the model is set, even if the address itself is filled in.
 * Search results get locations made by appending a frame from DataTransmissionNoticeLocationTable
 * to the parent location. Replacement resolves a location back to its address through
 * DataTransmissionNoticeLocationManager, so the frames used here must be ones that manager
 * recognizes.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.Notice
{
	public class DataTransmissionNoticeAddressProvider : AddressProvider
	{
		/// <summary>
		/// 数据传送提醒。
		/// </summary>
		private readonly FenviDor.Hmi.Components.Parts.DataTransmissionPart.IDataTransmissionNoticeModel _model;

		public DataTransmissionNoticeAddressProvider(
			[NotNull] FenviDor.Hmi.Components.Parts.DataTransmissionPart.IDataTransmissionNoticeModel model)
		{
			if (model == null) throw new ArgumentNullException(nameof(model));

			this._model = model;
		}

		/// <summary>
		/// Returns the enabled addresses in a fixed order: before bit, before word, after bit,
		/// after word. If no flag is set, the list is empty.
		/// </summary>
		public override IEnumerable<IWritableAddress> GetAddresses()
		{
			var addresses = new List<IWritableAddress>();

			if (this._model.IsNoticeBitAddressBefore)
			{
				addresses.Add(this._model.BeforeBitAddress);
			}

			if (this._model.IsNoticeWordAddressBefore)
			{
				addresses.Add(this._model.BeforeWordAddress);
			}

			if (this._model.IsNoticeBitAddressAfter)
			{
				addresses.Add(this._model.AfterBitAddress);
			}

			if (this._model.IsNoticeWordAddressAfter)
			{
				addresses.Add(this._model.AfterWordAddress);
			}

			return addresses;
		}

		/// <summary>
		/// Uses the same flag gating as GetAddresses. Each enabled address is searched under its
		/// own frame, so a hit in the before word address is located at parentLocation plus
		/// BeforeWordAddress. The filter is passed unchanged to AddressUtils.FindAddress.
		/// </summary>
		protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
		{
			var addresses = new List<AddressSearchResult>();

			if (this._model.IsNoticeBitAddressBefore)
			{
				addresses.AddRange(AddressUtils.FindAddress(this._model.BeforeBitAddress, parentLocation.AppendNew(DataTransmissionNoticeLocationTable.BeforeBitAddress), filter));
			}

			if (this._model.IsNoticeWordAddressBefore)
			{
				addresses.AddRange(AddressUtils.FindAddress(this._model.BeforeWordAddress, parentLocation.AppendNew(DataTransmissionNoticeLocationTable.BeforeWordAddress), filter));
			}

			if (this._model.IsNoticeBitAddressAfter)
			{
				addresses.AddRange(AddressUtils.FindAddress(this._model.AfterBitAddress, parentLocation.AppendNew(DataTransmissionNoticeLocationTable.AfterBitAddress), filter));
			}

			if (this._model.IsNoticeWordAddressAfter)
			{
				addresses.AddRange(AddressUtils.FindAddress(this._model.AfterWordAddress, parentLocation.AppendNew(DataTransmissionNoticeLocationTable.AfterWordAddress), filter));
			}

			return addresses;
		}

		protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
		{
			// A new location manager reads the frames in locatingContext to find the current
			// address. options.Replace then receives that address, and its result is returned.
			return options.Replace(new DataTransmissionNoticeLocationManager(this._model).GetData<IWritableAddress>(locatingContext));
		}
	}
}
