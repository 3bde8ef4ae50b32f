/*
 * Resolves a location path inside the numeric-set settings to the data it points at. It consumes
 * identity frames from the locating context and hands the rest of the path to the child location
 * manager for that part. A LimitValue frame leads to the numeric limit settings. A
 * NumericalOperator frame must be followed by a second frame that names the sub-setting of the
 * currently enabled computation type; these are the frame sequences the numeric-set address
 * provider builds when searching.
 */
using System;
using FenviDor.Hmi.Components.Parts.NumericCharPart.NumericSet;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Common.NumericLimit;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet.Logic;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet.Ratio;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet.Zoom;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet
{
    /// <summary>
    /// 数値型文字列部品設定のロケーションマネージャです。
    /// </summary>
    public class NumericCharNumericSetLocationManager : LocationManager
    {
        /// <summary>
        /// Only read here; the operator flags and computation type are checked on every resolution,
        /// so a path's validity follows the model's current state.
        /// </summary>
        private readonly INumericCharNumericSet _model;

        /// <summary>
        /// 新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="model">モデル。</param>
        public NumericCharNumericSetLocationManager(INumericCharNumericSet model)
        {
            _model = model ?? throw new ArgumentNullException(nameof(model));
        }

        /// <summary>
        /// データを取得する処理の本体を表します
        /// </summary>
        /// <param name="locatingContext"><see cref="LocatingContext" />。</param>
        /// <param name="getData">ロケーティングにより取得したデータを処理するデリゲート。</param>
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            // Checked before the first dequeue, so a null context fails with an argument error
            // rather than somewhere inside the locating calls.
            if (locatingContext == null)
            {
                throw new ArgumentNullException(nameof(locatingContext));
            }

            // Each dequeue consumes one frame, and the child manager receives the same context
            // holding the rest of the path.
            var locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (locationFrame == NumericCharNumericSetLocationTable.LimitValue)
            {
                var limitValueLocationManager = new NumericLimitLocaionManager(_model.NumericLimit);
                return limitValueLocationManager.TryGetData<object>(locatingContext, getData);
            }

            if (locationFrame == NumericCharNumericSetLocationTable.NumericalOperator)
            {
                // Operator paths carry a second frame naming the sub-setting, so it is consumed
                // before the checks below.
                locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();
                // A frame is accepted only when it matches the active operator; for example, a
                // RatioConversion frame while the operator is disabled or set to Zoom fails every
                // check and ends at the exception below.
                if (locationFrame == NumericCharNumericSetLocationTable.RatioConversion && _model.NumericOperator.UseNumericalOperator && _model.NumericOperator.NumericOperator.ComputationType == Hmi.Components.Parts.NumericCharPart.NumericalComputationType.RatioTransformation)
                {
                    var ratioConversionLocationManager = new RatioConversionLocationManager(_model.NumericOperator.NumericOperator.RatioConversion);
                    return ratioConversionLocationManager.TryGetData(locatingContext, getData);
                }

                if (locationFrame == NumericCharNumericSetLocationTable.Zoom && _model.NumericOperator.UseNumericalOperator && _model.NumericOperator.NumericOperator.ComputationType == Hmi.Components.Parts.NumericCharPart.NumericalComputationType.Zoom)
                {
                    var zoomLocationManager = new ZoomLocationManager(_model.NumericOperator.NumericOperator.Zoom);
                    return zoomLocationManager.TryGetData(locatingContext, getData);
                }

                if (locationFrame == NumericCharNumericSetLocationTable.LogicOperator && _model.NumericOperator.UseNumericalOperator && _model.NumericOperator.NumericOperator.ComputationType == Hmi.Components.Parts.NumericCharPart.NumericalComputationType.LogicOperation)
                {
                    var logicOperatorLocationManager = new LogicOperatorLocationManager(_model.NumericOperator.NumericOperator.LogicOperator);
                    return logicOperatorLocationManager.TryGetData(locatingContext, getData);
                }

                // Sub-macro settings have no child manager here, so the path counts as resolved
                // and getData is not invoked.
                if (locationFrame == NumericCharNumericSetLocationTable.SubMicro && _model.NumericOperator.UseNumericalOperator && _model.NumericOperator.NumericOperator.ComputationType == Hmi.Components.Parts.NumericCharPart.NumericalComputationType.SubMacro)
                {
                    return true;
                }
            }

            // Reached for an unknown first frame or for an operator frame that does not fit the
            // model's current state; the exception carries the most recently dequeued frame, which
            // after NumericalOperator is the second frame.
            throw new NotRecognizedLocationFrameException(locationFrame);
        }
    }
}
