/*
 * Resolves operation-log locations inside an extended property model. It takes the first identity
 * frame from the context and either answers whether that part is active or forwards the remaining
 * frames to a nested manager. History save data goes to HistoryDataSaveLocationManager and the
 * sign address to CharAddressLocationManager, while the user text frames depend only on flags and
 * end the path. Frames it does not handle throw NotRecognizedLocationFrameException.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Configurations.ExtendedProperty;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.CharAddress;
using FenviDor.Hmi.Models.Components.Parts.DbOperation;
using FenviDor.Hmi.Models.Configurations.ExtendedProperty;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Configurations.OperationLog
{
    public class OperaLocationManager : LocationManager
    {
        private readonly IExtendedPropertyModel _model;

        public OperaLocationManager([NotNull]IExtendedPropertyModel model)
        {
            if (model == null) throw new ArgumentNullException("model");
            _model = model;
        }


        protected override bool GetDataCore([NotNull] LocatingContext locatingContext, Action<object> getData = null)
        {
            var locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (locationFrame == ExtendedPropertyLocationTable.HistoryDataSaveInfo)
            {
                return new HistoryDataSaveLocationManager(_model.HistoryDataSaveInfo).TryGetData(locatingContext, getData);
            }
            // Each user text entry exists only when user info recording and the text library are
            // both on and its own event flag is set; for example, UserLoginFailedTextId with
            // IsRecordUserLoginFailed false returns false even when the other two flags are on.
            if (locationFrame == ExtendedPropertyLocationTable.UserLevelSuccessTextId)
            {
                return _model.IsRecordUserInfo && _model.IsUseTextLib && _model.IsRecordUserLevelSuccess;
            }
            if (locationFrame == ExtendedPropertyLocationTable.UserLevelFailedTextId)
            {
                return _model.IsRecordUserInfo && _model.IsUseTextLib && _model.IsRecordUserLevelFailed;
            }
            if (locationFrame == ExtendedPropertyLocationTable.UserLoginSuccessTextId)
            {
                return _model.IsRecordUserInfo && _model.IsUseTextLib && _model.IsRecordUserLoginSuccess;
            }
            if (locationFrame == ExtendedPropertyLocationTable.UserLoginFailedTextId)
            {
                return _model.IsRecordUserInfo && _model.IsUseTextLib && _model.IsRecordUserLoginFailed;
            }
            if (locationFrame == ExtendedPropertyLocationTable.UserLogoutTextId)
            {
                return _model.IsRecordUserInfo && _model.IsUseTextLib && _model.IsRecordLogout;
            }
            if (locationFrame == ExtendedPropertyLocationTable.SignAddress)
            {
                // The && short-circuits, so when the sign address is unused the char address
                // manager is never created and the remaining frames are left unread.
                return _model.IsUseSignAddress && (new CharAddressLocationManager(_model.SignAddress).TryGetData(locatingContext, getData));
            }
            // DbOperation reports present without reading any further frames.
            if (locationFrame == ExtendedPropertyLocationTable.DbOperation)
            {
                return true;
            }
            throw new NotRecognizedLocationFrameException(locationFrame);
        }
    }
}
