/*
 * Resolves a location path inside one logic-condition item by dequeuing an identity frame and
 * checking that it fits the item's type. The bit-address frame only matches Bit items, and the
 * word-address and word-condition frames only match Word items. A mismatch returns false and an
 * unknown frame throws. When an address frame is the last one, the wrapped address is handed to
 * getData; otherwise the remaining frames go to AddressLocationManager or
 * WordConditionLocationManager.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.ConditionControl;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.WordCondition;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Common.ConditionControl
{
    public class LogicConditionItemLocationManager : LocationManager
    {
        readonly ILogicConditionItemData _model;

        public LogicConditionItemLocationManager([NotNullAttribute] ILogicConditionItemData model)
        {
            _model = model ?? throw new ArgumentNullException("model");
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null) throw new ArgumentNullException("locatingContext");

            // Unlike EffectiveConditionLocationManager, there is no empty-path check before this
            // dequeue.
            var logicFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (logicFrame == ConditionControlLocationTable.BitConditionAddress) {
                if (_model.LogicCondition != LogicConditionType.Bit)
                    return false;
                // No further frames means the path targets the address itself; getData may be null
                // when a caller only needs to know that the location exists.
                if (!locatingContext.HasFrame) {
                    if (getData != null) {
                        getData(new NewAddressToWriteableAddressAdapter(_model.BitLogic.Address));
                    }
                    return true;
                }
                // Remaining frames point inside the address and are resolved by
                // AddressLocationManager over a new adapter for the same address.
                return new AddressLocationManager(new NewAddressToWriteableAddressAdapter(_model.BitLogic.Address)).TryGetData<object>(
                    locatingContext, getData);
            }
            if (logicFrame == ConditionControlLocationTable.WordConditionAddress) {
                // The comparison is against Word, so only Word items match this frame.
                if (_model.LogicCondition != LogicConditionType.Word)
                    return false;
                if (!locatingContext.HasFrame) {
                    if (getData != null) {
                        getData(new NewAddressToWriteableAddressAdapter(_model.WordLogic.Address));
                    }
                    return true;
                }
                return new AddressLocationManager(new NewAddressToWriteableAddressAdapter(_model.WordLogic.Address)).TryGetData<object>(
                    locatingContext, getData);
            }
            if (logicFrame == ConditionControlLocationTable.WordCondition) {
                // Because of the short-circuit, WordConditionLocationManager is only built when
                // the item is a Word item.
                return _model.LogicCondition == LogicConditionType.Word &&
                       new WordConditionLocationManager(_model.WordLogic.WordCondition).TryGetData<object>(
                           locatingContext, getData);
            }

            throw new NotRecognizedLocationFrameException(logicFrame);
        }
    }
}
