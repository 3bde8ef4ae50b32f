/*
 * Exposes the addresses of a normal switch-change part to address search and replace, picking them
 * from the model's switch type and from whether reads and writes use separate addresses.
 * GetAddresses and FindAddressesCore apply the same selection, so the plain list and the located
 * search results cover the same addresses in the same order. Each located result is tagged with a
 * frame from SwitchChangeNormalLactionTable. ReplaceAddressCore hands such a path to
 * NormalLocationManager, which reads the same frames back to find the address to replace.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Components.Parts.SwitchChangePart.Normal;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Hmi.Window;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.Normal
{
    internal class NormalAddressPriovider : AddressProvider
    {
        /// <summary>
        /// The model's properties are read again on every call, so later changes to the switch type
        /// or the flag change which addresses are reported.
        /// </summary>
        private readonly ISwitchChangeNormalModel _model;
        public NormalAddressPriovider([NotNull]ISwitchChangeNormalModel model) : base()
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
            // Bit and Word are tested separately, so a type that is neither yields an empty list.
            // When the addresses differ, the write address comes first: Bit with separate
            // addresses gives [WriteBitAddress, ReadBitAddress], and without them just
            // [ReadBitAddress].
            if (_model.SwitchChangeType == SwitchChangeType.Bit)
            {
                if (_model.IsReadAndWriteAddressDifferent)
                {
                    result.Add(_model.WriteBitAddress);
                }
                result.Add(_model.ReadBitAddress);
            }
            if (_model.SwitchChangeType == SwitchChangeType.Word)
            {
                if (_model.IsReadAndWriteAddressDifferent)
                {
                    result.Add(_model.WriteWordAddress);
                }
                result.Add(_model.ReadWordAddress);
            }
            return result;
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            var result = new List<AddressSearchResult>();
            // This mirrors the selection in GetAddresses. The frame appended to parentLocation
            // names which model property the address came from, so NormalLocationManager can map
            // the result back to it.
            if (_model.SwitchChangeType == SwitchChangeType.Bit)
            {
                try
                {
                    if (_model.IsReadAndWriteAddressDifferent)
                    {
                        result.AddRange(
                            _model.WriteBitAddress.FindAddress(parentLocation.AppendNew(SwitchChangeNormalLactionTable.WriteBitAddress), filter));
                    }

                    result.AddRange(
                        _model.ReadBitAddress.FindAddress(parentLocation.AppendNew(SwitchChangeNormalLactionTable.ReadBitAddress), filter));
                }
                catch (Exception)
                {

                    throw;
                }
            }
            if (_model.SwitchChangeType == SwitchChangeType.Word)
            {
                if (_model.IsReadAndWriteAddressDifferent)
                {
                    result.AddRange(
                        _model.WriteWordAddress.FindAddress(parentLocation.AppendNew(SwitchChangeNormalLactionTable.WriteWordAddress), filter));
                }

                result.AddRange(
                    _model.ReadWordAddress.FindAddress(parentLocation.AppendNew(SwitchChangeNormalLactionTable.ReadWordAddress), filter));
            }
            return result;
        }

        protected override IAddress ReplaceAddressCore(FenviDor.Hmi.Locating.LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // The locating context carries frames like those built in FindAddressesCore. The
            // resolved address goes to options.Replace, and its result is returned as the
            // replacement.
            return options.Replace(new NormalLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
