/*
 * Exposes the VNC client model's addresses for listing, searching and replacing. The start address
 * is always included. The IP, port and password addresses take part only when their type is
 * Variable. Listing and searching visit them in the same order: start, IP, port, password. Search
 * hits are tagged with frames from VNCClientLocationTable, and replacing resolves such a location
 * back through VNCClientNormalLocationManager, so both classes must use the same frames.
 */
namespace FenviDor.Hmi.Models.Components.Parts.VNCClientPart
{
    using System;
    using System.Collections.Generic;

    using Torvoto.Annotations;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Components.Common;
    using FenviDor.Hmi.Components.Parts.VNCClientPart;
    using FenviDor.Hmi.Locating;
    using FenviDor.Hmi.Models.Address;
    using FenviDor.Hmi.SearchAndReplace.Address;
    using FenviDor.Locating;

    /// <summary>
    /// Provides,Finds and Replaces address for the <see cref="VNCClientNormalModel"/>.
    /// </summary>
    public class VNCClientNormalAddressProvider : AddressProvider
    {
        private readonly IVNCClientNormalModel _model;

        /// <summary>
        /// Initializes the instance of the <see cref="VNCClientNormalAddressProvider"/> class via the specified model.
        /// </summary>
        public VNCClientNormalAddressProvider([NotNull] IVNCClientNormalModel model)
        {
            _model = model ?? throw new ArgumentNullException("model");
        }

        /// <inheritdoc />
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // The start address has no type switch and is yielded every time; because this is an
            // iterator, the model's properties are read only as the caller enumerates, not when
            // GetAddresses is called.
            yield return new NewAddressToWriteableAddressAdapter
                (_model.StartAddress);
            // A field whose type is not Variable, for example a Constant IP, contributes no
            // address here.
            if (_model.IPAddressType == VariableType.Variable)
                yield return new NewAddressToWriteableAddressAdapter(
                    _model.IPAddress);
            if (_model.PortType == VariableType.Variable)
                yield return new NewAddressToWriteableAddressAdapter(
                    _model.PortAddress);
            if (_model.PasswordType == VariableType.Variable)
                yield return new NewAddressToWriteableAddressAdapter(
                    _model.PasswordAddress);
        }

        /// <inheritdoc/>
        protected override IEnumerable<AddressSearchResult> FindAddressesCore([NotNull] Location parentLocation,
            [NotNull] Func<IAddress, bool> filter)
        {
            // Each address is searched under its own child frame of parentLocation, so a hit
            // records which view it came from; these are the same frames
            // VNCClientNormalLocationManager dequeues, and a new address needs a matching frame in
            // both places.
            foreach (var result in AddressUtils.FindAddress(new NewAddressToWriteableAddressAdapter(_model.StartAddress),
                parentLocation.AppendNew(VNCClientLocationTable.StartAddressView), filter)) yield return result;
            if (_model.IPAddressType == VariableType.Variable)
                foreach (var result in AddressUtils.FindAddress(
                    new NewAddressToWriteableAddressAdapter(_model.IPAddress), parentLocation
                        .AppendNew(VNCClientLocationTable.IpAddressInputView), filter)) yield return result;
            if (_model.PortType == VariableType.Variable)
                foreach (var result in AddressUtils.FindAddress(new NewAddressToWriteableAddressAdapter(_model.PortAddress),
                    parentLocation.AppendNew(VNCClientLocationTable.PortAddressView), filter)) yield return result;
            if (_model.PasswordType == VariableType.Variable)
                foreach (var result in AddressUtils.FindAddress(
                    new NewAddressToWriteableAddressAdapter(_model.PasswordAddress), parentLocation
                        .AppendNew(VNCClientLocationTable.PasswordAddressView), filter)) yield return result;
        }

        /// <inheritdoc/>
        protected override IAddress ReplaceAddressCore([NotNull] LocatingContext locatingContext,
            [NotNull] AddressReplaceOptions options)
        {
            // The locating context is resolved through the location manager to the writable
            // address it points at, which is then passed to the options to perform the
            // replacement.
            return options.Replace(new VNCClientNormalLocationManager(_model)
                .GetData<IWritableAddress>(locatingContext), null);
        }
    }
}
