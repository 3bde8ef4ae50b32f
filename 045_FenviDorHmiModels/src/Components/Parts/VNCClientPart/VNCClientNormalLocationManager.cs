/*
 * Resolves a location path to one of the VNC client model's address adapters, or to data inside
 * that address. The first frame picks the field. When it is the last frame, the adapter is passed
 * to getData; otherwise the remaining frames go to an AddressLocationManager built over that
 * adapter. It reverses the frames appended by VNCClientNormalAddressProvider when searching, and
 * that provider's replace step uses this class to find the address to change.
 */
namespace FenviDor.Hmi.Models.Components.Parts.VNCClientPart
{
    using System;
    using Torvoto.Annotations;
    using FenviDor.Hmi.Components.Common;
    using FenviDor.Hmi.Components.Parts.VNCClientPart;
    using FenviDor.Hmi.Locating;
    using FenviDor.Hmi.Models.Address;
    using FenviDor.Hmi.Models.Locating;
    using FenviDor.Locating;

    /// <summary>
    /// The <seealso cref="LocationManager" /> for <see cref="IVNCClientNormalModel" />.
    /// </summary>
    public class VNCClientNormalLocationManager : LocationManager
    {
        private readonly IVNCClientNormalModel _model;

        /// <summary>
        /// Initializes an instance of the <see cref="VNCClientNormalLocationManager" /> class
        /// via the specified model.
        /// </summary>
        /// <param name="model">The specified <see cref="IVNCClientNormalModel" />.</param>
        public VNCClientNormalLocationManager([NotNull] IVNCClientNormalModel model)
        {
            _model = model ?? throw new ArgumentNullException(nameof(model));
        }

        /// <inheritdoc />
        protected override bool GetDataCore([NotNull] LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null) throw new ArgumentNullException(nameof(locatingContext));
            // Dequeue consumes the first frame, so the nested AddressLocationManager below sees
            // only the frames after the field's view.
            var getFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            // The start address has no Constant case and can always be resolved.
            if (getFrame == VNCClientLocationTable.StartAddressView)
            {
                if (!locatingContext.HasFrame)
                {
                    // getData may be null, in which case only the true result comes back.
                    getData?.Invoke(new NewAddressToWriteableAddressAdapter(_model.StartAddress));
                    return true;
                }

                return new AddressLocationManager(new NewAddressToWriteableAddressAdapter(_model.StartAddress))
                    .TryGetData<object>(locatingContext, getData);
            }

            if (getFrame == VNCClientLocationTable.IpAddressInputView)
            {
                // A Constant IP has no address to locate: the call returns true without calling
                // getData, so the caller receives nothing.
                if (_model.IPAddressType == VariableType.Constant)
                    return true;
                if (!locatingContext.HasFrame)
                {
                    getData?.Invoke(new NewAddressToWriteableAddressAdapter(_model.IPAddress));
                    return true;
                }

                return new AddressLocationManager(new NewAddressToWriteableAddressAdapter(_model.IPAddress))
                    .TryGetData<object>(locatingContext, getData);
            }

            if (getFrame == VNCClientLocationTable.PortAddressView)
            {
                // Same Constant rule as the IP branch, applied to the port.
                if (_model.PortType == VariableType.Constant)
                    return true;
                if (!locatingContext.HasFrame)
                {
                    getData?.Invoke(new NewAddressToWriteableAddressAdapter(_model.PortAddress));
                    return true;
                }

                return new AddressLocationManager(new NewAddressToWriteableAddressAdapter(_model.PortAddress))
                    .TryGetData<object>(locatingContext, getData);
            }

            if (getFrame == VNCClientLocationTable.PasswordAddressView)
            {
                if (_model.PasswordType == VariableType.Constant)
                    return true;
                if (!locatingContext.HasFrame)
                {
                    getData?.Invoke(new NewAddressToWriteableAddressAdapter(_model.PasswordAddress));
                    return true;
                }

                return new AddressLocationManager(new NewAddressToWriteableAddressAdapter(_model.PasswordAddress))
                    .TryGetData<object>(locatingContext, getData);
            }

            // A frame that matches none of the four views ends resolution with an exception rather
            // than a false result.
            throw new
                NotRecognizedLocationFrameException(getFrame);
        }
    }
}
