/*
 * Walks a location path into one alarm group's counter settings. The first identity frame picks
 * one of four addresses, and any remaining frames are handed on to an AddressLocationManager for
 * that address. A disabled feature makes the path unresolvable (false) rather than an error, while
 * an unknown frame throws. GroupAlertAndEventCounterSetAddressProvider uses this to turn search
 * locations back into addresses.
 */
namespace FenviDor.Hmi.Models.Configurations.AlertAndEvent
{
    using System;

    using Torvoto.Annotations;
    using FenviDor.Hmi.Configurations.AlertAndEvent;
    using FenviDor.Hmi.Locating;
    using FenviDor.Hmi.Models.Address;
    using FenviDor.Hmi.Models.Locating;
    using FenviDor.Locating;
    using FenviDor.Hmi;

    public class GroupAlertAndEventCounterSetLocationManager : LocationManager
    {
        private readonly IGroupAlertAndEventCounterSetModel _model;
        public GroupAlertAndEventCounterSetLocationManager(IGroupAlertAndEventCounterSetModel model)
        {
            if (model == null) throw new ArgumentNullException("model");
            this._model = model;
        }
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            // Every branch follows the same steps. If the feature flag is off, it returns false.
            // If no frames are left, the address itself is the target: it is passed to getData
            // when one is supplied, and true is returned. Otherwise the rest of the path is
            // resolved by an AddressLocationManager for that address, and its result is returned.
            var filter = locatingContext.Dequeue<IdentityLocationFrame>();

            // Example: with IsReportCurEventCount on, a context holding only this frame hands
            // CurEventCountAddress to getData and returns true. The same context with the flag off
            // returns false without calling getData.
            if (filter == AlertAndEventConfigLocationTable.GroupCurEventCountAddress)
            {
                if (this._model.IsReportCurEventCount)
                {
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                        {
                            getData(this._model.CurEventCountAddress);
                        }
                        return true;
                    }
                    return new AddressLocationManager(this._model.CurEventCountAddress).TryGetData(locatingContext,
                                                                                             getData);
                }
                return false;
            }
            else if (filter == AlertAndEventConfigLocationTable.GroupAccEventCountAddress)
            {
                if (this._model.IsReportAccEventCount)
                {
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                        {
                            getData(this._model.AccEventCountAddress);
                        }
                        return true;
                    }
                    return new AddressLocationManager(this._model.AccEventCountAddress).TryGetData(locatingContext,
                                                                                             getData);
                }
                return false;
            }
            else if (filter == AlertAndEventConfigLocationTable.GroupClearAccEventCountAddress)
            {
                if (this._model.IsClearAccEventCount)
                {
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                        {
                            getData(this._model.ClearAccEventCountAddress);
                        }
                        return true;
                    }
                    return new AddressLocationManager(this._model.ClearAccEventCountAddress).TryGetData(locatingContext,
                                                                                             getData);
                }
                return false;
            }
            else if (filter == AlertAndEventConfigLocationTable.ShieldcommunicationAddress)
            {
                if (this._model.IsShieldcommunication)
                {
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                        {
                            getData(this._model.ShieldcommunicationAddress);
                        }
                        return true;
                    }
                    return new AddressLocationManager(this._model.ShieldcommunicationAddress).TryGetData(locatingContext,
                                                                                             getData);
                }
                return false;
            }
            else
            {
                // Unlike a disabled feature, an unrecognised frame throws instead of returning
                // false.
                throw new NotRecognizedLocationFrameException(filter);
            }
        }
    }
}
