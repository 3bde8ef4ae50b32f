/*
 * Resolves a location path inside the query properties. The first frame selects the trigger bit or
 * the register, and the lookup returns false while IsUsedQuery is off. If that frame ends the
 * path, the address itself is passed to getData. Otherwise the remaining frames go to an
 * AddressLocationManager for that address. Any other frame raises
 * NotRecognizedLocationFrameException.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.UserRightsBrowserPart.QueryProperty;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.QueryProperty
{
    internal class
        UserRightQueryPropertyLocationManager
        : LocationManager
    {
        private readonly IUserRightQueryPropertyModel _model;

        public UserRightQueryPropertyLocationManager(
            [NotNull] IUserRightQueryPropertyModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        protected override bool GetDataCore(
            LocatingContext locatingContext,
            Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }

            var locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();
           
            if (locationFrame == UserRightQueryPropertyLocationTable.QueryTriggerBit)
            {
                if (_model.IsUsedQuery)
                {
                    // No frame left means the path stops at the address. A null getData lets
                    // callers only test whether the location exists.
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                        {
                            getData(_model.QueryTriggerBit);
                        }
                        return true;
                    }

                    // Further frames are resolved by AddressLocationManager, whose result is
                    // returned as is.
                    return
                        new AddressLocationManager(_model.QueryTriggerBit).TryGetData(
                            locatingContext,
                            getData);
                }
                return false;
            }

            if (locationFrame == UserRightQueryPropertyLocationTable.QueryRegister)
            {
                if (_model.IsUsedQuery)
                {
                    // Same handling as the trigger bit, applied to the register.
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                        {
                            getData(_model.QueryRegister);
                        }
                        return true;
                    }

                    return
                        new AddressLocationManager(_model.QueryRegister).TryGetData(
                            locatingContext,
                            getData);
                }
                return false;
            }

            // Unknown frames throw instead of returning false, so a bad path is reported rather
            // than treated as missing.
            throw new NotRecognizedLocationFrameException(locationFrame);
        }
    }
}
