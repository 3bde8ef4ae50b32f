/*
 * Resolves a locating context against an indicator's usage settings. It reads one frame and hands
 * the rest of the context to the register-control location manager.
 */
using System;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using FenviDor.Hmi.Components.Parts.Indicator;
using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorRegisterControl;
using FenviDor.Hmi.Models.Components.Parts.Indicator;
using FenviDor.Hmi.Models.Locating;
using Torvoto.Annotations;


namespace FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorUsage
{
    public class IndicatorUsageLocationManager : LocationManager
    {
        #region フィールド
        private readonly IIndicatorUsage _model;
        #endregion

        #region コンストラクタ
        public IndicatorUsageLocationManager(IIndicatorUsage model)
        {
            if (model == null)
                throw new ArgumentNullException("model");

            _model = model;
        }
        #endregion

        #region メソッド
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
                throw new ArgumentNullException("locatingContext");

            // Exactly one frame is consumed here, and the remaining frames stay in locatingContext
            // for the nested manager.
            var dequeued = locatingContext.Dequeue<IdentityLocationFrame>();
            // RigsterControl is the only frame accepted, matching the one
            // IndicatorUsageAddressProvider appends. The nested manager's TryGetData result
            // becomes this method's result.
            if (dequeued == IndicatorRegisterControlLocationTable.RigsterControl)
                return new IndicatorRegisterControlLocationManager(_model.RegisterControl).TryGetData<object>(locatingContext, getData);
            // Any other frame throws instead of returning false.
            throw new NotRecognizedLocationFrameException(dequeued);
        }
        #endregion
    }

    public class IndicatorUsageLocationTable
    {
        /// <summary>
        /// Each access builds a new frame instance named "Usage".
        /// </summary>
        public static IdentityLocationFrame Usage
        {
            get { return new IdentityLocationFrame("Usage"); }
        }
    } 
}
