/*
 * Resolves a location path inside a manual-calculation action by taking one identity frame from
 * the context and handing the rest to the variable that frame names. A missing limit makes the
 * lookup report false instead of descending, and UpperLowerLimit only reports whether looping is
 * configured.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.SwitchNew.WordSwitchActions;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Common.Variable;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;
using System;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions
{
    public   class ManualCaculateOperationLocationManager: LocationManager
    {
        private readonly IManualCaculateOperationData _model;
        public ManualCaculateOperationLocationManager([NotNull] IManualCaculateOperationData model)
        {
            _model = model ?? throw new ArgumentNullException("model");
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null) {
            if (locatingContext == null) {
                throw new ArgumentNullException("locatingContext");
            }
            // The frame is removed from the context here, so the nested
            // VariableAddressLocationManager sees only the frames that follow it.
            IdentityLocationFrame obj =  locatingContext.Dequeue<IdentityLocationFrame>();
            if (obj == WordSwitchActionLocationTable.PluseWith) {
                return new VariableAddressLocationManager(_model.PluseWith).TryGetData<object>(locatingContext, getData);
            }

            if (obj == WordSwitchActionLocationTable.UpperLimit) {
                // Short-circuits to false when no upper limit exists, so no manager is built over
                // a null variable.
                return _model.UpperLimit != null &&new VariableAddressLocationManager(_model.UpperLimit).TryGetData<object>(locatingContext, getData);
            }
            if (obj == WordSwitchActionLocationTable.LowerLimit) {
                return _model.LowerLimit != null && new VariableAddressLocationManager(_model.LowerLimit).TryGetData<object>(locatingContext, getData);
            }
            if (obj == WordSwitchActionLocationTable.UpperLowerLimit) {
                // Passes nothing to getData; the result is true for any loop direction other than
                // None.
                return _model.LoopDirection != LoopDirectionType.None;
            }

            // Any other frame, including ManualCaculate or ConstSet from the table, is rejected
            // with an exception.
            throw new NotRecognizedLocationFrameException(obj);
        }

    }
}
