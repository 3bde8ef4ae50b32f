/*
 * Collects the writable addresses held by an XY chart channel's setting entries by handing each
 * entry to a ChannelSettingAddressProvider and merging the results. Each search hit gets a
 * location made of the parent, then the ChannelSettingInfos frame, then the entry's index frame. A
 * later replace can walk that same path back. Replacing passes the locating context to
 * XYChartChannelLocationManager, which resolves that path to an address, and the options then
 * produce the replacement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.XYChartPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.XYChartPart.Channel.ChannelSetting;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.XYChartPart.Channel
{
    public class XYChartChannelAddressProvider : AddressProvider
    {
        private readonly IXYChartChannelModel _model;

        public XYChartChannelAddressProvider([NotNull]IXYChartChannelModel model)
        {
            if(model == null) throw new ArgumentNullException("model");

            _model = model;
        }

        /// <summary>
        /// Returns a new list on each call. Entries appear in settings-list order, and each entry's
        /// addresses keep the order its own provider yields them in.
        /// </summary>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            var addresses = new List<IWritableAddress>();

            if (_model.ChannelSettingInfos.Any())
            {
                foreach (var channelSetting in _model.ChannelSettingInfos)
                    addresses.AddRange(new ChannelSettingAddressProvider(channelSetting).GetAddresses());
            }
            return addresses;
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            var channelSettingInfos = _model.ChannelSettingInfos.ToList();
            // Every entry's location is derived from this shared prefix with AppendNew.
            var channelSettingsLocation = parentLocation.AppendNew(XYChartChannelLocationTable.ChannelSettingInfos);

            var addresses = new List<AddressSearchResult>();

            if (_model.ChannelSettingInfos.Any())
            {
                foreach (var channelSetting in channelSettingInfos)
                {
                    // The index frame comes from the entry's position in the snapshot list taken
                    // above. For example, the third entry gets index 2, which is the index
                    // XYChartChannelLocationManager reads back.
                    addresses.AddRange(
                        new ChannelSettingAddressProvider(channelSetting)
                            .FindAddresses(
                                channelSettingsLocation.AppendNew(
                                    XYChartChannelLocationTable.GetIndexLocationFrame(
                                        channelSettingInfos.IndexOf(channelSetting))), filter));
                }
            }

            return addresses;
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            return options.Replace(new XYChartChannelLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
