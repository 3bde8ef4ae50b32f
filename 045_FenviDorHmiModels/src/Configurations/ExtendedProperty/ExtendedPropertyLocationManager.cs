/*
 * Resolves a location path inside an extended-property model. GetDataCore takes the next identity
 * frame and compares it with the frames in ExtendedPropertyLocationTable. The history-data and
 * database-operation frames hand the rest of the context to nested location managers. The five
 * text-id frames only report whether that field is currently active. The sign-address frame needs
 * IsUseSignAddress before it delegates to CharAddressLocationManager, and any other frame raises
 * NotRecognizedLocationFrameException.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Configurations.ExtendedProperty;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.CharAddress;
using FenviDor.Hmi.Models.Components.Parts.DbOperation;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Configurations.ExtendedProperty
{
    public class ExtendedPropertyLocationManager : LocationManager
    {
        private readonly IExtendedPropertyModel _model;

        public ExtendedPropertyLocationManager([NotNull] IExtendedPropertyModel model)
        {
            if (model == null) throw new ArgumentNullException("model");
            _model = model;
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            // Dequeue consumes this frame, so the nested managers see only the rest of the path.
            var frame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (frame == ExtendedPropertyLocationTable.HistoryDataSaveInfo)
            {
                return new HistoryDataSaveLocationManager(_model.HistoryDataSaveInfo).TryGetData(locatingContext, getData);
            }
            else if (frame == ExtendedPropertyLocationTable.UserLevelSuccessTextId)
            {
                // The same three-flag condition under which the checker inspects this id. getData
                // is never invoked on the text-id branches; only the boolean result is returned.
                return _model.IsRecordUserInfo && _model.IsUseTextLib && _model.IsRecordUserLevelSuccess;
            }
            else if (frame == ExtendedPropertyLocationTable.UserLevelFailedTextId)
            {
                return _model.IsRecordUserInfo && _model.IsUseTextLib && _model.IsRecordUserLevelFailed;
            }
            else if (frame == ExtendedPropertyLocationTable.UserLoginSuccessTextId)
            {
                return _model.IsRecordUserInfo && _model.IsUseTextLib && _model.IsRecordUserLoginSuccess;
            }
            else if (frame == ExtendedPropertyLocationTable.UserLoginFailedTextId)
            {
                return _model.IsRecordUserInfo && _model.IsUseTextLib && _model.IsRecordUserLoginFailed;
            }
            else if (frame == ExtendedPropertyLocationTable.UserLogoutTextId)
            {
                return _model.IsRecordUserInfo && _model.IsUseTextLib && _model.IsRecordLogout;
            }
            else if (frame == ExtendedPropertyLocationTable.SignAddress)
            {
                // The && short-circuits: when the sign address is off, no nested manager is
                // created, false is returned, and the remaining frames stay in the context.
                return _model.IsUseSignAddress && new CharAddressLocationManager(_model.SignAddress).TryGetData(locatingContext, getData);
            }
            else if (frame == ExtendedPropertyLocationTable.DbOperation)
            {
                // Matched at this level, not beneath HistoryDataSaveInfo, which agrees with the
                // location the checker uses for database-operation errors.
                return new DbOperationLocationManager(_model.HistoryDataSaveInfo.DbOperationData).TryGetData(locatingContext, getData);
            }

            throw new NotRecognizedLocationFrameException(frame);
        }
    }
}
