/*
 * Resolves a locating context for a logic operator by dequeuing one frame. When that frame is the
 * LogicValue frame, the rest of the context goes to a VariableAddressLocationManager over the
 * operator's LogicValue.
 */
using System;
using FenviDor.Hmi.Components.Parts.NumericCharPart.NumericSet;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Common.Variable;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet.Logic
{
    /// <summary>
    /// 数值--运算符--定位管理器
    /// </summary>
    public class LogicOperatorLocationManager : LocationManager
    {
        private readonly ILogicOperator _model;
        public LogicOperatorLocationManager(ILogicOperator model)
        {
             _model = model ?? throw new ArgumentNullException("model");
        }

        protected override bool GetDataCore(LocatingContext locatingContext,
            Action<object> getData = null)
        {
            if (locatingContext == null) throw new ArgumentNullException("locatingContext");

            // Dequeue consumes the frame, so the nested manager sees only the frames that follow
            // it.
            var locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (locationFrame == NumericCharNumericSetLocationTable.LogicValue)
            {
                return new VariableAddressLocationManager(_model.LogicValue).TryGetData(
                    locatingContext, getData);
            }
            // Any other frame throws instead of returning false.
            throw new NotRecognizedLocationFrameException(locationFrame);
        }
    }
}
