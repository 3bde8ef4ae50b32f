/*
 * Resolves a location inside a logic-calculate action by consuming one identity frame from the
 * LocatingContext. Only LogicCaculate is accepted, and the remaining frames go to a
 * VariableAddressLocationManager for LogicData. Any other identity throws
 * NotRecognizedLocationFrameException. This is the frame LogicCaculateOperationAddressProvider
 * appends to search results, so both must use the same table entry.
 */
using System;

using Torvoto.Annotations;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Common.Variable;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Components.Parts.SwitchNew.WordSwitchActions;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions
{
    public class LogicCaculateOperationLocationManager : LocationManager
    {
        private readonly ILogicCaculateOperationData _model;

        public LogicCaculateOperationLocationManager([NotNull] ILogicCaculateOperationData model)
        {
            _model = model ?? throw new ArgumentNullException(nameof(model));
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException(nameof(locatingContext));
            }

            var identity = locatingContext.Dequeue<IdentityLocationFrame>();

            if (identity == WordSwitchActionLocationTable.LogicCaculate)
            {
                // getData is passed through unchanged, and the result is whatever the
                // variable-level manager reports for the remaining frames.
                return new VariableAddressLocationManager(_model.LogicData).TryGetData(locatingContext, getData);
            }
            throw new NotRecognizedLocationFrameException(identity);
        }
    }
}
