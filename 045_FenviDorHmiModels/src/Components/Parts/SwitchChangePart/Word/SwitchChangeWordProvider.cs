/*
 * Exposes a word switch-change part's error address to address search and replace. The address
 * counts only when the text source is not the text library and error notice is on. GetAddresses
 * and FindAddressesCore apply the same test, and located results carry the ErrorAddress frame that
 * SwitchChangeWordLocationManager resolves in ReplaceAddressCore.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Components.Parts.SwitchChangePart.Word;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Hmi.Window;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.Word
{
    public class SwitchChangeWordProvider : AddressProvider
    {
        private readonly ISwitchChangeWordModel _model;
        public SwitchChangeWordProvider([NotNull]ISwitchChangeWordModel model) : base()
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            var result = new List<IWritableAddress>();

            // For example, IsErrorNotice true with a TextLib source still yields an empty list,
            // and so does any source with IsErrorNotice false.
            if (_model.SwitchChangeTextSourceUsingType != SwitchChangeTextSourceUsingType.TextLib)
            {
                if (_model.IsErrorNotice)
                {
                    result.Add(_model.ErrorAddress);
                }
            }
            return result;
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            var result = new List<AddressSearchResult>();
            if (_model.SwitchChangeTextSourceUsingType != SwitchChangeTextSourceUsingType.TextLib)
            {
                if (_model.IsErrorNotice)
                {
                    // The frame appended here is what SwitchChangeWordLocationManager later reads
                    // to map a search result back to the error address.
                    result.AddRange(_model.ErrorAddress.FindAddress(parentLocation.AppendNew(SwitchChangeWordLocationTable.ErrorAddress), filter));
                }
            }
            return result;
        }

        protected override IAddress ReplaceAddressCore(FenviDor.Hmi.Locating.LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // SwitchChangeWordLocationManager resolves the locating context to the addressed
            // IWritableAddress, and options.Replace produces the replacement that is returned.
            return options.Replace(new SwitchChangeWordLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
