/*
 * Exposes the bit and word addresses of an alert-and-event action model to address search and
 * replace. Which addresses it exposes depends only on the model's IsBitAddr and IsWordAddr flags.
 * GetAddresses and FindAddressesCore both give the bit address before the word address and skip
 * any address whose flag is off, so a disabled address is never listed or found.
 * ReplaceAddressCore finds its target through AlertAndEventActionLocationManager, so the frames
 * appended here must be ones that manager recognizes.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Configurations.AlertAndEvent;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Configurations.AlertAndEvent
{
    public class AlertAndEventActionAddressProvider : AddressProvider
    {
        private readonly IAlertAndEventActionModel _model;

        public AlertAndEventActionAddressProvider([NotNull] IAlertAndEventActionModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }



        /// <summary>
        /// The flags are read lazily, when the caller enumerates and not when it calls this method.
        /// With both flags on, it yields two items: bit, then word.
        /// </summary>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            if (_model.IsBitAddr)
            {
                yield return _model.BitAddress;
            }

            if (_model.IsWordAddr)
            {
                yield return _model.WordAddress;
            }
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            if (_model.IsBitAddr)
            {
                // Results are reported under this frame. The location manager later dequeues the
                // same frame to get the bit address back.
                var bitLocation = parentLocation.AppendNew(AlertAndEventConfigLocationTable.BitAddress);
                foreach (var searchResult in _model.BitAddress.FindAddress(bitLocation, filter))
                {
                    yield return searchResult;
                }
            }

            if (_model.IsWordAddr)
            {
                var wordLocation = parentLocation.AppendNew(AlertAndEventConfigLocationTable.WordAddress);
                foreach (var searchResult in _model.WordAddress.FindAddress(wordLocation, filter))
                {
                    yield return searchResult;
                }
            }
        }


        /// <summary>
        /// A fresh location manager is built on each call, so the lookup reads the model's current
        /// flags. A location under a disabled address is not resolved through this model.
        /// </summary>
        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            var locationManager = new AlertAndEventActionLocationManager(_model);
            var address = locationManager.GetData<IWritableAddress>(locatingContext);

            return options.Replace(address, null);
        }
    }
}
