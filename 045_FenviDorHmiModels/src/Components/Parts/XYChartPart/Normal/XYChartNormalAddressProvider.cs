/*
 * Collects and searches the writable addresses that a normal XY chart model uses. It combines the
 * mode box and data point addresses with the optional clean, pause and cursor addresses.
 * GetAddresses returns the bare addresses. FindAddressesCore returns the same set, narrowed by a
 * filter and tagged with locations built from XYChartNormalLocationTable frames.
 * ReplaceAddressCore resolves a locating context to one address through
 * XYChartNormaLocationManager and hands it to the replace options. Both listing methods test the
 * same three flags in the same order, so both reflect the model's switches at the moment of the
 * call.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.XYChartPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.ModeBox;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using FenviDor.Hmi.Models.Components.Parts.XYChartPart.Normal.XYData;
using FenviDor.Hmi.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.XYChartPart.Normal
{
    internal class XYChartNormalAddressProvider : AddressProvider
    {
        private readonly IXYChartNormalModel _model;

        public XYChartNormalAddressProvider([NotNull] IXYChartNormalModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        /// <summary>
        /// The result comes in this order: mode box addresses, data point addresses, then clean,
        /// pause and the cursor pair, with the coordinate before the visibility address. A model
        /// with all three flags off yields only the first two groups.
        /// </summary>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            var addresses = new List<IWritableAddress>();
            addresses.AddRange(new ModeBoxAddressProvider(_model.ModeBoxInfo).GetAddresses());
            addresses.AddRange(new XyDataAddressProvider(_model.DataPoint).GetAddresses());
            if (_model.UseCleanControl)
            {
                addresses.Add(_model.CleanControlAddress);
            }
            if (_model.UsePauseControl)
            {
                addresses.Add(_model.PauseControlAddress);
            }
            if (_model.UseCursor)
            {
                addresses.Add(_model.CursorCoordinateAddress);
                addresses.Add(_model.CursorVisibilityAddress);
            }
            return addresses;
        }

        /// <summary>
        /// Each child provider gets parentLocation extended by one frame, so a hit inside the mode
        /// box carries parentLocation plus the ModeBoxInfo frame. Single addresses go through
        /// AddressUtils.FindAddress with their own frame and the caller's filter.
        /// </summary>
        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            var addresses = new List<AddressSearchResult>();
            addresses.AddRange(new ModeBoxAddressProvider(_model.ModeBoxInfo).FindAddresses(parentLocation.AppendNew(XYChartNormalLocationTable.ModeBoxInfo), filter));
            addresses.AddRange(new XyDataAddressProvider(_model.DataPoint).FindAddresses(parentLocation.AppendNew(XYChartNormalLocationTable.DataPoint), filter));
            if (_model.UseCleanControl)
            {
                addresses.AddRange(AddressUtils.FindAddress(_model.CleanControlAddress, parentLocation.AppendNew(XYChartNormalLocationTable.CleanControlAddress), filter));
            }
            if (_model.UsePauseControl)
            {
                addresses.AddRange(AddressUtils.FindAddress(_model.PauseControlAddress, parentLocation.AppendNew(XYChartNormalLocationTable.PauseControlAddress), filter));
            }
            if (_model.UseCursor)
            {
                addresses.AddRange(AddressUtils.FindAddress(_model.CursorCoordinateAddress, parentLocation.AppendNew(XYChartNormalLocationTable.CursorCoordinateAddress), filter));
                addresses.AddRange(AddressUtils.FindAddress(_model.CursorVisibilityAddress, parentLocation.AppendNew(XYChartNormalLocationTable.CursorVisibilityAddress), filter));
            }
            return addresses;
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            return options.Replace(new XYChartNormaLocationManager(_model).GetData<IWritableAddress>(locatingContext), null);
        }
    }
}
