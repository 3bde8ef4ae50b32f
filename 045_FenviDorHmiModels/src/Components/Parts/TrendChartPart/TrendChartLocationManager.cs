/*
 * Resolves a location inside a trend chart model. It takes the next frame from a LocatingContext
 * and hands the rest of the context to the location manager for the matching sub-model. Tab frames
 * from TrendChartLocationTable choose the branch, and each branch builds a new sub-manager from
 * the model held since construction. The cursor tab ends the search at once, and anything else
 * raises NotRecognizedLocationFrameException. CanLocate passes the validity check on to the base
 * class.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.HistoryDataPart.HistoryDataQuery;
using FenviDor.Hmi.Models.Components.Parts.SamplingChannel;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartNormal;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartScale;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.TrendChartPart
{
    /// <summary>
    /// TrendChartモデルの位置情報管理を行うクラス.
    /// </summary>
    public class TrendChartLocationManager : LocationManager, ILocationChecker
    {
        /// <summary>
        /// The model is required for every lookup and is set only by the constructor, which rejects
        /// null.
        /// </summary>
        private readonly ITrendChartModel _model;

        /// <summary>
        /// <see cref="TrendChartLocationManager"/>クラスのインスタンスを初期化します。
        /// </summary>
        public TrendChartLocationManager([NotNull] ITrendChartModel model)
        {
            _model = model ?? throw new ArgumentNullException("model");
        }

        /// <summary>
        /// 指定された位置・ロケーターからデータを取得するように試みます。
        /// </summary>
        /// <typeparam name="T">取得するデータの型。</typeparam>
        /// <param name="locatingContext">ロケーター。</param>
        /// <param name="getData">取得に成功した際に呼ばれるコールバック関数。</param>
        /// <returns>取得に成功したかを表す値。</returns>
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException(nameof(locatingContext));
            }

            // Dequeue consumes the frame, so the sub-manager sees only the frames that remain. The
            // as cast gives null for frames that are not tab frames, and those fall through to the
            // exception. Each table property builds a new frame, so the comparisons below depend
            // on how TabItemLocationFrame defines ==.
            var currentLocationFrame = locatingContext.Dequeue() as TabItemLocationFrame;
            if (currentLocationFrame != null)
            {
                if (currentLocationFrame == TrendChartLocationTable.NormalInfo)
                {
                    // Each sub-manager is created for this call only, from the matching part of
                    // the model, and decides for itself whether the remaining context resolves.
                    return new TrendChartNormalInfoLocationManager(this._model.TrendChartNormalInfo)
                        .TryGetData<object>(locatingContext, getData);
                }
                else if (currentLocationFrame == TrendChartLocationTable.ChannelInfo)
                {
                    return new SamplingChannelLocationManager(this._model.SamplingChannel)
                        .TryGetData<object>(locatingContext, getData);
                }
                else if (currentLocationFrame == TrendChartLocationTable.SearchAndExportInfo)
                {
                    // HistoryDataQueryLocationManager is constructed with false alongside the
                    // query info, and it handles the rest of the path.
                    return new HistoryDataQueryLocationManager(this._model.HistoryDataQueryInfo, false)
                        .TryGetData<object>(locatingContext, getData);
                }
                else if (currentLocationFrame == TrendChartLocationTable.ScaleInfo)
                {
                    return new TrendChartScaleLocationManager(this._model.TrendChartScaleInfo)
                        .TryGetData<object>(locatingContext, getData);
                }
                else if (currentLocationFrame == TrendChartLocationTable.DisplaySettingsInfo)
                {
                    return new DisplaySettingsWithConditionLocationManager(this._model.DisplaySettings)
                        .TryGetData<object>(locatingContext, getData);
                }
                else if (currentLocationFrame == TrendChartLocationTable.TrendChartCursorWindowModel)
                {
                    // The cursor tab counts as found without calling getData and without reading
                    // any further frames.
                    return true;
                }
            }

            // This is reached for a null frame, a frame that is not a tab, or an unmatched tab.
            // The frame, possibly null, is passed to the exception.
            throw new NotRecognizedLocationFrameException(currentLocationFrame);
        }

        /// <summary>
        /// ロケーションが有効かどうかを判定します。
        /// </summary>
        /// <param name="locatingContext">ロケーション。</param>
        /// <returns>有効かどうか。</returns>
        public bool CanLocate(LocatingContext locatingContext)
        {
            // IsLoactionValid comes from LocationManager, and this method only forwards the
            // context to it.
            return this.IsLoactionValid(locatingContext);
        }
    }
}
