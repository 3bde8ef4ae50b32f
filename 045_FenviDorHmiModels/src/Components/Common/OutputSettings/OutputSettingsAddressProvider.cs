/*
 * Lists, searches and replaces the one output address held by an output-settings model. Listing
 * and search both produce nothing unless output is enabled and a usage block exists. Search tags
 * each hit with the OutputAddress frame under the parent location, and replace resolves that same
 * frame back through OutputSettingsLocationManager.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Common.OutputSettings
{
    public class OutputSettingsAddressProvider : AddressProvider
    {
        private readonly IOutputSettingsData _model;
        
        public OutputSettingsAddressProvider([NotNull]IOutputSettingsData model)
        {
            if (model == null) throw new ArgumentNullException("model");

            _model = model;
        }
        
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            if (_model.UseOutput && _model.Usage != null)
            {
                yield return new NewAddressToWriteableAddressAdapter(_model.Usage.OutputAddress);
            }
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            if (_model.UseOutput && _model.Usage != null)
            {
                var adapter = new NewAddressToWriteableAddressAdapter(_model.Usage.OutputAddress);
                // Only search skips the address length check; adapters returned by GetAddresses
                // keep the default setting.
                adapter.IgnoreAddressLengthCheck = true;

                // A hit found under a parent location P is reported at P followed by the
                // OutputAddress frame, which is the path ReplaceAddressCore later resolves.
                foreach (var result in adapter.FindAddress(parentLocation.AppendNew(OutputSettingsLocationTable.OutputAddress), filter))
                {
                    yield return result;
                }
            }
        }

        /// <summary>
        /// The locating context must lead with the OutputAddress frame, because the location
        /// manager throws on any other first frame.
        /// </summary>
        protected override IAddress ReplaceAddressCore(Hmi.Locating.LocatingContext locatingContext,
                                                       AddressReplaceOptions options)
        {
            var locationManager = new OutputSettingsLocationManager(_model);
            var address = locationManager.GetData<IWritableAddress>(locatingContext);

            return options.Replace(address);
        }
    }
}
