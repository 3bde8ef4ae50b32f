/*
 * Resolves a location inside a QR code part to the data it points to. The first frame of the
 * locating context names a section tab, and the rest of the context goes to that section's own
 * location manager. QRCodeAddressProvider.ReplaceAddress relies on this to reach an address from a
 * search result, and CanLocate reports whether a location resolves.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.QRCodePart;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Locating;
using LocatingContext = FenviDor.Hmi.Locating.LocatingContext;

namespace FenviDor.Hmi.Models.Components.Parts.QRCodePart
{
    /// <summary>
    /// <see cref="IQRCodeModel"/>を対象にした<see cref="ILocationManager"/>の実装クラス。
    /// </summary>
    public class QRCodeLocationManager : LocationManager, ILocationChecker
    {
        /// <summary>
        /// モデル。
        /// </summary>
        private readonly IQRCodeModel _model;

        /// <summary>
        /// <see cref="QRCodeLocationManager"/>クラスの
        /// 新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="model">位置指定子を参照するモデル。</param>
        public QRCodeLocationManager([NotNull] IQRCodeModel model)
        {
            // The null check here lets GetDataCore read the model's sections without further
            // checks.
            if (model == null)
                throw new ArgumentNullException("model");
            _model = model;
        }

        /// <summary>
        /// 引数が指定する位置のデータへの参照の取得を試みます。
        /// </summary>
        /// <remarks>引数が指定する位置がこのインスタンスが
        /// 対象とするモデルでは非有効の場合、false が返されます。</remarks>
        /// <param name="locatingContext">
        /// 位置指定子用の情報を含んでいるオブジェクト。
        /// </param>
        /// <param name="getData">
        /// null以外が指定された場合、位置指定子が指し示すデータへの参照を
        /// 引数に指定した処理が行われます。
        /// </param>
        /// <returns>
        /// 位置指定子が指し示すデータの取得に成功した場合はtrue、失敗した場合は false。
        /// </returns>
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            // コンテキストの確認
            if (locatingContext == null)
                throw new ArgumentNullException("locatingContext");

            // Dequeue consumes the tab frame, so the section manager sees the context starting at
            // its own frames. A first frame of any other type becomes null here.
            var tabItemLocationFrame = locatingContext.Dequeue() as TabItemLocationFrame;
            if (tabItemLocationFrame != null)
            {
                // Each QRCodeLocationTable property builds a new frame, so these comparisons match
                // only if the frame type's == compares content rather than reference.
                if (tabItemLocationFrame == QRCodeLocationTable.NormalInfo)
                {
                    return new QRCodeNormalLocationManager(_model.NormalInfo).TryGetData(locatingContext, getData);
                }
                else if (tabItemLocationFrame == QRCodeLocationTable.DynamicGraphInfo)
                {
                    return new DynamicGraphLocationManager(_model.DynamicGraphInfo).TryGetData(locatingContext, getData);
                }
                else if (tabItemLocationFrame == QRCodeLocationTable.DisplaySetting)
                {
                    return new DisplaySettingsWithConditionLocationManager(_model.DisplaySettings).TryGetData(locatingContext, getData);
                }
            }
            // Reached when the first frame is not a tab frame, in which case the exception
            // receives null, or when it names none of the three sections.
            throw new NotRecognizedLocationFrameException(tabItemLocationFrame);
        }

        public bool CanLocate(LocatingContext locatingContext)
        {
            return IsLoactionValid(locatingContext);
        }
    }
}
