/*
 * Resolves a location path inside a static picture. Each call takes the next frame from the
 * locating context, picks the settings area that frame names, and hands the rest of the context to
 * that area's own location manager. The frames it recognises are the three tab frames of
 * StaticPictureLocationTable, the same ones StaticPictureChecker appends when raising warnings.
 * The shared LocatingContext is consumed as the path is walked, and this level dequeues one frame
 * before passing it on.
 */
namespace FenviDor.Hmi.Models.Components.Graphicses.StaticPicture
{
    using System;

    using Torvoto.Annotations;
    using FenviDor.Hmi.Components.Graphicses.StaticPicture;
    using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;
    using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
    using FenviDor.Hmi.Models.Components.Graphicses.StaticPicture.StaticPictureNormal;
    using FenviDor.Hmi.Models.Locating;
    using FenviDor.Locating;

    using LocatingContext = FenviDor.Hmi.Locating.LocatingContext;

    /// <summary>
    /// StaticPictureを見つける <see cref="LocationManager"/> の新しいインスタンスを提供します。
    /// </summary>
    public class StaticPictureLocationManager : LocationManager, ILocationChecker
    {
        #region Fields

        /// <summary>
        /// StaticPictureを表すオブジェクト。
        /// </summary>
        private readonly IStaticPictureModel _model;

        #endregion

        #region Constructors

        /// <summary>
        /// <see cref="StaticPictureLocationManager"/>の新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="model">GraphicDesignerModel</param>
        public StaticPictureLocationManager([NotNull] IStaticPictureModel model)
        {
            // A null model is rejected up front because every branch of GetDataCore reads a
            // sub-model from it.
            if(model == null)
            {
                throw new ArgumentNullException("model");
            }

            this._model = model;
        }

        #endregion

        #region Methods

        /// <summary>
        /// 与えられた<see cref="LocatingContext"/>オブジェクトと本オブジェクトが保持するデータから、
        /// 位置が有効であるかどうかを取得します。
        /// </summary>
        /// <param name="locatingContext">The <see cref="LocatingContext"/> object.</param>
        /// <returns>位置が有効な場合は true。 それ以外の場合は false。</returns>
        public bool CanLocate(LocatingContext locatingContext)
        {
            // Validity is decided by IsLoactionValid on the context, and no frame matching is done
            // here.
            return this.IsLoactionValid(locatingContext);
        }

        /// <summary>
        /// 入力したデータから、<see cref="LocatingContext"/>に立てられた位置を取得し、
        /// 見つけ次第、<paramref name="locatingContext"/>の<see cref="LocatingContext.Dequeue"/>メソッドを呼び出すことによって
        /// 見つけたデータを取得します。
        /// </summary>
        /// <param name="locatingContext">現在の位置コンテキスト。</param>
        /// <param name="getData">取得データへのアクションを提供するデリゲート。</param>
        /// <returns>位置が見つかった場合は、true。それ以外の場合は false。</returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="locatingContext" /> は null です。
        /// </exception>
        /// <exception cref="NotRecognizedLocationFrameException">
        /// 理解できない位置が見つかった場合。
        /// </exception>
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if(locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }

            // Dequeue removes the frame from the context, so the sub-manager called below sees
            // only the frames that follow it.
            var item = locatingContext.Dequeue();

            // A frame of any other type leaves tabItemLocationFrame null, so the code falls
            // through to the exception below, which then receives null.
            var tabItemLocationFrame = item as TabItemLocationFrame;
            if(tabItemLocationFrame != null)
            {
                // Each branch returns the sub-manager's TryGetData result directly and passes
                // getData along, so a found value reaches the caller's delegate.
                if(tabItemLocationFrame == StaticPictureLocationTable.DynamicGraph)
                {
                    return new DynamicGraphLocationManager(this._model.DynamicGraph).TryGetData(locatingContext, getData);
                }
                
                if(tabItemLocationFrame == StaticPictureLocationTable.StaticPictureNormal)
                {
                    return new StaticPictureNormalLocationManager(this._model.StaticPictureNormal).TryGetData(locatingContext, getData);
                }

                if(tabItemLocationFrame == StaticPictureLocationTable.DisplayInfo)
                {
                    return new DisplaySettingLocationManager(this._model.DisplaySetting).TryGetData(locatingContext, getData);
                }
            }

            // Reached for a tab frame that names none of the three areas, or for a frame that is
            // not a tab frame, because then the path cannot be followed further.
            throw new NotRecognizedLocationFrameException(tabItemLocationFrame);
        }
        #endregion
    }
}
