/*
 * Decides whether the location frames left in a LocatingContext point at something inside one
 * address model. Each call dequeues one frame and compares it with == against the shared frames in
 * AddressLocationTable. For the station reference, address reference and new sub-address index
 * frames, any frames still left are handed to a new checker built around that nested address, so a
 * path is checked one level per frame. Frames that name plain fields of the address match, and a
 * frame not listed throws. The caller's context advances as frames are read.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Address
{
    /// <summary>
    /// Keeps no state besides the wrapped address, so a new instance is built for each nested
    /// address reached during one check.
    /// </summary>
    internal class AddressLocationChecker : ILocationChecker
    {
        #region Constructors

        public AddressLocationChecker([NotNull] IAddress addressModel)
        {
            #region Check Arguments

            if (addressModel == null)
                throw new ArgumentNullException("addressModel");

            #endregion

            _addressModel = addressModel;
        }

        #endregion

        #region ILocationChecker Members

        public bool CanLocate(LocatingContext locatingContext)
        {
            // Only the first remaining frame is read here; later frames stay in the context for a
            // nested checker.
            var identityLocationFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (identityLocationFrame == AddressLocationTable.AddressLabel)
            {
                // A label frame matches only a label address; any frames after it are not read.
                return _addressModel.IsLabelAddress;
            }
            if (identityLocationFrame == AddressLocationTable.StationReference)
            {
                // A reference frame counts only while the reference is in use. With nothing after
                // it, it points at the reference itself; otherwise the next frames are checked
                // against the referenced address.
                return _addressModel.UseStationReference && (!locatingContext.HasFrame ||
                    _addressModel.StationAddress != null &&
                    new AddressLocationChecker(_addressModel.StationAddress).CanLocate(locatingContext));
            }
            // The address reference follows the same rule as the station reference: its flag must
            // be on, and any trailing frames must resolve inside the referenced address.
            if (identityLocationFrame == AddressLocationTable.AddressReference)
            {
                return _addressModel.UseAddressReference && (!locatingContext.HasFrame ||
                    _addressModel.AddressReference != null &&
                    new AddressLocationChecker(_addressModel.AddressReference).CanLocate(locatingContext));
            }
            // Unlike the two reference cases, no flag is tested; a bare frame always matches, and
            // trailing frames go to a checker over NewSubAddressIndex.
            if (identityLocationFrame == AddressLocationTable.NewSubAddressIndex)
            {
                return !locatingContext.HasFrame ||
                    new AddressLocationChecker(_addressModel.NewSubAddressIndex).CanLocate(locatingContext);
            }
            // These frames name plain fields of the address, so they always match, and any frames
            // after them are left unread.
            if (identityLocationFrame == AddressLocationTable.Device ||
                identityLocationFrame == AddressLocationTable.Register ||
                identityLocationFrame == AddressLocationTable.MainAddress ||
                identityLocationFrame == AddressLocationTable.SubAddress ||
                identityLocationFrame == AddressLocationTable.DeviceTag)
            {
                return true;
            }

            // Any frame not handled above is rejected with an exception rather than a false
            // result.
            throw new NotRecognizedLocationFrameException(identityLocationFrame);
        }

        #endregion

        private readonly IAddress _addressModel;
    }
}
