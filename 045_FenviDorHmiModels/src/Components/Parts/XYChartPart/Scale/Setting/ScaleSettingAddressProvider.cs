/*
 * Lists and searches the addresses held by one axis scale setting. Only in
 * ValueSettingMode.Current do the current minimum and maximum numbers contribute addresses; in any
 * other mode both listing methods return an empty list. ReplaceAddressCore resolves a location
 * through ScaleSettingLocationManager, which applies the same mode test, and passes the found
 * address to the replace options.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.XYChartPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Number;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.XYChartPart.Scale.Setting
{
    internal class ScaleSettingAddressProvider : AddressProvider
    {
        private readonly IScaleSettingModel _model;

        public ScaleSettingAddressProvider([NotNull] IScaleSettingModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            var addresses = new List<IWritableAddress>();
            // The minimum comes before the maximum, and each number's own provider decides how
            // many addresses it adds.
            if (_model.ValueSettingMode == ValueSettingMode.Current)
            {
                addresses.AddRange(new NumberAddressProvider(_model.CurrentMinimum).GetAddresses());
                addresses.AddRange(new NumberAddressProvider(_model.CurrentMaximum).GetAddresses());
            }
            return addresses;
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            var addresses = new List<AddressSearchResult>();
            if (_model.ValueSettingMode == ValueSettingMode.Current)
            {
                // Each number is searched under its own frame, so a hit inside the minimum carries
                // parentLocation plus the CurrentMinimum frame.
                addresses.AddRange(new NumberAddressProvider(_model.CurrentMinimum).FindAddresses(parentLocation.AppendNew(ScaleSettingLocationTable.CurrentMinimum), filter));
                addresses.AddRange(new NumberAddressProvider(_model.CurrentMaximum).FindAddresses(parentLocation.AppendNew(ScaleSettingLocationTable.CurrentMaximum), filter));
            }
            return addresses;
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            return options.Replace(new ScaleSettingLocationManager(_model).GetData<IWritableAddress>(locatingContext), null);
        }
    }
}
