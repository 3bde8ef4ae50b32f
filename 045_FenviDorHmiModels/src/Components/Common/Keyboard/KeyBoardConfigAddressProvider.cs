/*
 * Reports the keyboard configuration's bit-control address to the address tooling, but only while
 * the key mode is bit control; in every other mode enumeration and search yield nothing.
 * Enumeration and search both wrap the model's address in NewAddressToWriteableAddressAdapter, and
 * search files its hits under the BitControlAddress location. Replacement resolves its target
 * through a KeyBoardConfigLocationManager built over the same model.
 */
using System;
using System.Collections.Generic;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Components.Parts.Recipe.Normal;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Common.Keyboard
{
	public class KeyBoardConfigAddressProvider : AddressProvider
	{
		private readonly IKeyBoradConfig _model;

		public KeyBoardConfigAddressProvider(IKeyBoradConfig model)
		{
			// The model is required; a null throws here at construction rather than on the first
			// address query.
			_model = model ?? throw new ArgumentNullException("model");
		}

		public override IEnumerable<IWritableAddress> GetAddresses()
		{
			if (_model.KeyMode == KeyMode.BitControl)
			{
				yield return new NewAddressToWriteableAddressAdapter(_model.BitControlAddress);
			}
		}

		protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
		{
			var result = new List<AddressSearchResult>();
			
			if (_model.KeyMode == KeyMode.BitControl)
			{
				result.AddRange(AddressUtils.FindAddress(new NewAddressToWriteableAddressAdapter(_model.BitControlAddress), parentLocation.AppendNew(KeyBoardConfigLocationTable.BitControlAddress), filter));
			}

			return result;
		}

		protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
		{
			return options.Replace(new KeyBoardConfigLocationManager(_model).GetData<IWritableAddress>(locatingContext));
		}
	}
}
