/*
 * Resolves a location path inside a constant-set action by taking one identity frame from the
 * shared LocatingContext. A ConstSet frame passes the rest of the context to a
 * VariableAddressLocationManager over the model's variable. A ConstString frame only reports
 * whether that variable is a constant. Any other frame throws NotRecognizedLocationFrameException.
 */
using System;

using Torvoto.Annotations;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Common.Variable;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Components.Parts.SwitchNew.WordSwitchActions;
using FenviDor.Hmi.Components.Common;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions
{
    public class ConstSetOperationLocationManager : LocationManager
    {
        private readonly IConstSetOperationData _model;

        public ConstSetOperationLocationManager([NotNull] IConstSetOperationData model)
        {
            _model = model ?? throw new ArgumentNullException(nameof(model));
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException(nameof(locatingContext));
            }

            // Dequeue consumes the frame, so the nested manager below sees only the frames after
            // it.
            var identity = locatingContext.Dequeue<IdentityLocationFrame>();

            if (identity == WordSwitchActionLocationTable.ConstSet)
            {
                return new VariableAddressLocationManager(_model.ConstSet).TryGetData(locatingContext, getData);
            }
            if (identity == WordSwitchActionLocationTable.ConstString)
            {
                // No further frames are read and getData is not invoked; the only answer is
                // whether the variable type is Constant.
                return _model.ConstSet.VariableType == VariableType.Constant;
            }
            throw new NotRecognizedLocationFrameException(identity);
        }
    }
}
