/*
 * Lists and searches the device addresses used by a move part's normal settings. For each axis
 * that is switched on, its read address is always included. The axis upper and lower bounds are
 * included when their value type is Variables. The input bounds are included only when ratio
 * scaling is also on and they are Variables. GetAddresses returns the bare addresses, and
 * FindAddressesCore returns the same selection paired with location frames from
 * MovePartNormalLocationTable. ReplaceAddressCore resolves a location back to its address through
 * MovePartNormalLocationManager, so the frames used here must be ones that manager recognises.
 */
using System;
using System.Collections.Generic;

using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.MovePart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Components.Parts.MovePart.Normal
{
    public class MovePartNormalAddressProvider : AddressProvider
    {
        private readonly IMovePartNormalModel _model;

        public MovePartNormalAddressProvider([NotNull] IMovePartNormalModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        #region Overrides of AddressProvider

        /// <summary>
        /// Order is X before Y. Within an axis it is read address, axis upper, axis lower, input
        /// lower, input upper. Each axis adds at most five addresses. For example, with X on, its
        /// upper bound Variables, its lower bound constant and ratio off, the result is the X read
        /// address then the X upper address.
        /// </summary>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            var addresses = new List<IWritableAddress>();

            // Skipping a disabled axis also hides its bound addresses, whatever value types they
            // have stored.
            if (_model.IsUseXAxis)
            {
                addresses.Add(_model.XReadAddress);

                if (_model.XAxisUpperValueType == ScaleValueType.Variables)
                {
                    addresses.Add(_model.XAxisUpperVariablesValue);
                }

                if (_model.XAxisLowerValueType == ScaleValueType.Variables)
                {
                    addresses.Add(_model.XAxisLowerVariablesValue);
                }

                // Input bounds count only with ratio scaling enabled. With ratio off, Variables
                // settings on the input bounds add nothing.
                if (_model.IsUseXRatio)
                {
                    if (_model.XInputLowerValueType == ScaleValueType.Variables)
                    {
                        addresses.Add(_model.XInputLowerVariablesValue);
                    }

                    if (_model.XInputUpperValueType == ScaleValueType.Variables)
                    {
                        addresses.Add(_model.XInputUpperVariablesValue);
                    }
                }
            }

            if (_model.IsUseYAxis)
            {
                addresses.Add(_model.YReadAddress);

                if (_model.YAxisUpperValueType == ScaleValueType.Variables)
                {
                    addresses.Add(_model.YAxisUpperVariablesValue);
                }

                if (_model.YAxisLowerValueType == ScaleValueType.Variables)
                {
                    addresses.Add(_model.YAxisLowerVariablesValue);
                }

                if (_model.IsUseYRatio)
                {
                    if (_model.YInputLowerValueType == ScaleValueType.Variables)
                    {
                        addresses.Add(_model.YInputLowerVariablesValue);
                    }

                    if (_model.YInputUpperValueType == ScaleValueType.Variables)
                    {
                        addresses.Add(_model.YInputUpperVariablesValue);
                    }
                }
            }

            return addresses;
        }

        /// <summary>
        /// Must make the same choices as GetAddresses so that listing and searching agree. Each
        /// address is passed to AddressUtils.FindAddress with its own frame appended to
        /// parentLocation, and the filter decides whether that address yields results.
        /// </summary>
        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation,
                                                                              Func<IAddress, bool> filter)
        {
            var addressSearchResults = new List<AddressSearchResult>();

            // The X read address has no condition beyond IsUseXAxis. Every enabled axis
            // contributes it to the search.
            if (_model.IsUseXAxis)
            {
                addressSearchResults.AddRange(AddressUtils.FindAddress(_model.XReadAddress,
                                                                       parentLocation.AppendNew(
                                                                           MovePartNormalLocationTable.XReadAddress),
                                                                       filter));

                if (_model.XAxisUpperValueType == ScaleValueType.Variables)
                {
                    addressSearchResults.AddRange(AddressUtils.FindAddress(_model.XAxisUpperVariablesValue,
                                                                           parentLocation.AppendNew(
                                                                               MovePartNormalLocationTable.
                                                                                   XAxisUpperVariablesValue),
                                                                           filter));
                }

                if (_model.XAxisLowerValueType == ScaleValueType.Variables)
                {
                    addressSearchResults.AddRange(AddressUtils.FindAddress(_model.XAxisLowerVariablesValue,
                                                                           parentLocation.AppendNew(
                                                                               MovePartNormalLocationTable.
                                                                                   XAxisLowerVariablesValue),
                                                                           filter));
                }

                // The X input bounds are searched only when ratio scaling is on, matching the
                // listing above.
                if (_model.IsUseXRatio)
                {
                    if (_model.XInputLowerValueType == ScaleValueType.Variables)
                    {
                        addressSearchResults.AddRange(AddressUtils.FindAddress(_model.XInputLowerVariablesValue,
                                                                               parentLocation.AppendNew(
                                                                                   MovePartNormalLocationTable.
                                                                                       XInputLowerVariablesValue),
                                                                               filter));
                    }

                    if (_model.XInputUpperValueType == ScaleValueType.Variables)
                    {
                        addressSearchResults.AddRange(AddressUtils.FindAddress(_model.XInputUpperVariablesValue,
                                                                               parentLocation.AppendNew(
                                                                                   MovePartNormalLocationTable.
                                                                                       XInputUpperVariablesValue),
                                                                               filter));
                    }
                }
            }

            // The Y axis repeats the X logic with the Y members and Y frames.
            if (_model.IsUseYAxis)
            {
                addressSearchResults.AddRange(AddressUtils.FindAddress(_model.YReadAddress,
                                                                       parentLocation.AppendNew(
                                                                           MovePartNormalLocationTable.YReadAddress),
                                                                       filter));

                if (_model.YAxisUpperValueType == ScaleValueType.Variables)
                {
                    addressSearchResults.AddRange(AddressUtils.FindAddress(_model.YAxisUpperVariablesValue,
                                                                           parentLocation.AppendNew(
                                                                               MovePartNormalLocationTable.
                                                                                   YAxisUpperVariablesValue),
                                                                           filter));
                }

                if (_model.YAxisLowerValueType == ScaleValueType.Variables)
                {
                    addressSearchResults.AddRange(AddressUtils.FindAddress(_model.YAxisLowerVariablesValue,
                                                                           parentLocation.AppendNew(
                                                                               MovePartNormalLocationTable.
                                                                                   YAxisLowerVariablesValue),
                                                                           filter));
                }

                // The Y input bounds are searched only when Y ratio scaling is on and their value
                // type is Variables.
                if (_model.IsUseYRatio)
                {
                    if (_model.YInputLowerValueType == ScaleValueType.Variables)
                    {
                        addressSearchResults.AddRange(AddressUtils.FindAddress(_model.YInputLowerVariablesValue,
                                                                               parentLocation.AppendNew(
                                                                                   MovePartNormalLocationTable.
                                                                                       YInputLowerVariablesValue),
                                                                               filter));
                    }

                    if (_model.YInputUpperValueType == ScaleValueType.Variables)
                    {
                        addressSearchResults.AddRange(AddressUtils.FindAddress(_model.YInputUpperVariablesValue,
                                                                               parentLocation.AppendNew(
                                                                                   MovePartNormalLocationTable.
                                                                                       YInputUpperVariablesValue),
                                                                               filter));
                    }
                }
            }

            return addressSearchResults;
        }

        /// <summary>
        /// The locating context is expected to point at one of the frames produced by
        /// FindAddressesCore. MovePartNormalLocationManager resolves it to the stored address,
        /// which options.Replace receives together with null, and the result of Replace is
        /// returned.
        /// </summary>
        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            var address = new MovePartNormalLocationManager(_model).GetData<IWritableAddress>(locatingContext);

            return options.Replace(address, null);
        }

        #endregion
    }
}
