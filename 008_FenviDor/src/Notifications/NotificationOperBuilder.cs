/*
 * Turns a notification settings model into an operation group. Each enabled trigger whose data is
 * present adds one operation, built by OperationFactory with services from the build context.
 * Operations are added in a fixed order: bit first, then word, then macro.
 */
using BuildContexts;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models.Components.Common.NotificationSettings;
using Operations;

namespace Notifications
{
    /// <summary>
    /// 알림 문구 설정 정보(<see cref="NotificationSettingsData"/>) 빌드 
    /// </summary>
    internal static class NotificationOperBuilder
    {
        /// <summary>
        /// Both arguments are cast without checks, so a model or context of another type throws
        /// InvalidCastException. The group holds zero to three operations, and stays empty when no
        /// trigger qualifies.
        /// </summary>
        public static OperGrps BuildOperGroups(this object model, object context)
        {
            var operGrp = new OperGrps() {
                _ops = new OperOffsTab()
            };
            var setting = (NotificationSettingsData) model;
            var services = ((IBuildContext) context).Services;

            if (setting.IsTriggerBit && setting.BitNotification != null)
            {
                var bitNotification = setting.BitNotification;
                // The pulse interval is multiplied by 0.1 before it is passed, so a stored 5
                // becomes 0.5.
                operGrp._ops.References.Add(OperationFactory.BuildBitNotifyActionOperation(
                    bitNotification.Address, bitNotification.NotifyAction,
                    services.RegisterTableService(),
                    bitNotification.PulseInterval * 0.1,
                    services.HmiProjectService(), services.AddressLabelService(),
                    services.DeviceTagLibraryService(), services.SessionCache()
                ));
            }

            // An enabled word trigger whose WordNotification is null is skipped, like the bit
            // case.
            if (setting.IsTriggerWord && setting.WordNotification != null)
            {
                var wordNotification = setting.WordNotification;
                operGrp._ops.References.Add(OperationFactory.BuildNullableDataTypeOperation(
                    wordNotification.Address,
                    wordNotification.WordValue,
                    services.RegisterTableService(),
                    services.HmiProjectService(),
                    services.AddressLabelService(),
                    services.DeviceTagLibraryService(),
                    services.SessionCache()
                ));
            }

            if (setting.IsTriggerMacro)
            {
                var id = setting.MacroId;
                // A macro trigger without a MacroId adds nothing instead of failing.
                if (id.HasValue)
                {
                    operGrp._ops.References.Add(OperationFactory.BuildGuidOperation(id.Value));
                }
            }

            return operGrp;
        }
    }
}
