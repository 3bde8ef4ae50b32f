/*
 * Exposes a numeric character key setting's bit control address to address listing, search,
 * replace and location lookup, but only while KeyMode is BitControl. KeySettingAddressProvider
 * answers listing and search. For replace, it asks NumericCharKeyLocationManager to resolve the
 * address at a location. Both sides use the BoardTypeBitAddress frame from
 * NumbericKeyLocationTable, so a search result's location can be fed back into the manager.
 */
namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart.KeySetting
{
    using System;
    using System.Collections.Generic;

    using Torvoto.Annotations;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Components.Parts.NumericCharPart;
    using FenviDor.Hmi.Components.Parts.NumericCharPart.KeySetting;
    using FenviDor.Hmi.Locating;
    using FenviDor.Hmi.Models.Address;
    using FenviDor.Hmi.Models.Locating;
    using FenviDor.Hmi.SearchAndReplace.Address;
    using FenviDor.Locating;

    internal class KeySettingAddressProvider : AddressProvider
    {
        [NotNull]
        private readonly INumericCharKeySettingPropertyModel _model;

        public KeySettingAddressProvider([NotNull] INumericCharKeySettingPropertyModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        [NotNull]
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // In any other mode the sequence is empty, even if an address is still stored on the
            // model.
            if (_model.KeyMode == KeyMode.BitControl)
            {
                yield return _model.BitControlAddress;
            }
        }

        protected override IEnumerable<FenviDor.Hmi.SearchAndReplace.Address.AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            var results = new List<AddressSearchResult>();
            if (_model.KeyMode == KeyMode.BitControl)
            {
                // Results are located under the BoardTypeBitAddress frame, which GetDataCore
                // recognises when such a location is resolved.
                results.AddRange(_model.BitControlAddress.FindAddress(
                    parentLocation.AppendNew(NumbericKeyLocationTable.BoardTypeBitAddress),
                    filter));
            }

            return results;
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext,
                                                       AddressReplaceOptions options)
        {
            // Resolves the current address at the given context through the location manager, then
            // lets the options compute the replacement.
            return options.Replace(new NumericCharKeyLocationManager(_model).GetData<IWritableAddress>(locatingContext), null);
        }
    }

    public static class NumbericKeyLocationTable
    {
        [NotNull]
        public static IdentityLocationFrame KeyboardType
        {
            get { return new IdentityLocationFrame("KeyboardType"); }
        }

        [NotNull]
        public static IdentityLocationFrame BoardTypeBitAddress
        {
            get { return new IdentityLocationFrame("BoardTypeBitAddress"); }
        }
    }

    public class NumericCharKeyLocationManager : LocationManager
    {
        [NotNull]
        private readonly INumericCharKeySettingPropertyModel _model;

        public NumericCharKeyLocationManager([NotNull] INumericCharKeySettingPropertyModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }

            // Takes the first frame off the context, so only the frames after it remain for the
            // checks and delegation below.
            var identityLocationFrame = locatingContext.Dequeue<IdentityLocationFrame>();

            if (identityLocationFrame == NumbericKeyLocationTable.KeyboardType)
            {
                // When KeyboardType is the last frame it always matches. With more frames left,
                // the result depends on IsEnabled and on SettingPopKey being Yes, and those frames
                // are not dequeued here.
                return !locatingContext.HasFrame || (_model.IsEnabled && _model.SettingPopKey == SettingPopKey.Yes);
            }
            if (identityLocationFrame == NumbericKeyLocationTable.BoardTypeBitAddress)
            {
                if (_model.KeyMode == KeyMode.BitControl)
                {
                    // No frames left means the address itself is the target: it goes to the
                    // optional callback and the lookup succeeds.
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                        {
                            getData(_model.BitControlAddress);
                        }
                        return true;
                    }

                    // Deeper frames point inside the address, so resolution continues in an
                    // AddressLocationManager built for it.
                    return new AddressLocationManager(_model.BitControlAddress).TryGetData<object>(locatingContext, getData);
                }

                return false;
            }

            // Any other frame is not one this manager knows and ends the lookup with an exception.
            throw new NotRecognizedLocationFrameException(identityLocationFrame);
        }
    }
}
