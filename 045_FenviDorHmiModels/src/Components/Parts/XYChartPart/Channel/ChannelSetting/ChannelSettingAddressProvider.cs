/*
 * Collects the addresses used by one XY chart channel setting: the X address, the Y address when
 * UseYAddress is set, and the addresses inside the four range values. GetAddresses returns them as
 * a flat list. FindAddressesCore returns matches tagged with a location built from
 * XYChartChannelLocationTable frames. ReplaceAddressCore resolves a location back to an address
 * through ChannelSettingLocationManager. The frames appended here are the ones that manager
 * dequeues, so the two classes must stay in step.
 */
using System;
using System.Collections.Generic;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.XYChartPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Models.Number;
using FenviDor.Hmi.Number;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Models.Components.Parts.XYChartPart.Channel.ChannelSetting
{
    /// <summary>
    /// <see cref="IChannelSettingModel"/>の<see cref="IAddressProvider"/>の実装です。
    /// </summary>
    internal class ChannelSettingAddressProvider : AddressProvider
    {
        private readonly IChannelSettingModel _model;

        /// <summary>
        /// <see cref="ChannelSettingAddressProvider"/>クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="model">対象データです。</param>
        public ChannelSettingAddressProvider([NotNull] IChannelSettingModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");
            _model = model;
        }

        /// <inheritdoc />
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // XAddress goes into the list without a null check. The Y address depends only on
            // UseYAddress, whereas FindAddressesCore below also checks both addresses for null.
            List<IWritableAddress> list = new List<IWritableAddress> { _model.XAddress };
            if (_model.UseYAddress)
                list.Add(_model.YAddress);
            // NumberAddressProvider gathers any addresses held inside each range value. They are
            // appended in the order XMinimum, XMaximum, YMinimum, YMaximum.
            list.AddRange(new NumberAddressProvider(_model.XMinimum).GetAddresses());
            list.AddRange(new NumberAddressProvider(_model.XMaximum).GetAddresses());
            list.AddRange(new NumberAddressProvider(_model.YMinimum).GetAddresses());
            list.AddRange(new NumberAddressProvider(_model.YMaximum).GetAddresses());
            return list;
        }

        /// <inheritdoc />
        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            List<AddressSearchResult> list = new List<AddressSearchResult>();
            // Each search appends the frame for its member to parentLocation. A result therefore
            // records its path, for example parent plus XMinimum, which
            // ChannelSettingLocationManager can later follow back.
            if (_model.XAddress != null)
                list.AddRange(_model.XAddress.FindAddress(parentLocation.AppendNew(XYChartChannelLocationTable.XAddress), filter));
            if (_model.UseYAddress && _model.YAddress != null)
                list.AddRange(_model.YAddress.FindAddress(parentLocation.AppendNew(XYChartChannelLocationTable.YAddress), filter));
            list.AddRange(new NumberAddressProvider(_model.XMinimum).FindAddresses(parentLocation.AppendNew(XYChartChannelLocationTable.XMinimum), filter));
            list.AddRange(new NumberAddressProvider(_model.XMaximum).FindAddresses(parentLocation.AppendNew(XYChartChannelLocationTable.XMaximum), filter));
            list.AddRange(new NumberAddressProvider(_model.YMinimum).FindAddresses(parentLocation.AppendNew(XYChartChannelLocationTable.YMinimum), filter));
            list.AddRange(new NumberAddressProvider(_model.YMaximum).FindAddresses(parentLocation.AppendNew(XYChartChannelLocationTable.YMaximum), filter));
            return list;
        }

        /// <inheritdoc />
        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // The location manager consumes the frames in locatingContext to pick the address.
            // options.Replace then receives that address, with null as its second argument.
            return options.Replace(new ChannelSettingLocationManager(_model).GetData<IWritableAddress>(locatingContext), null);
        }
    }
}
