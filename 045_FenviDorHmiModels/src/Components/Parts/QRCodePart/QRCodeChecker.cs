/*
 * Runs the rule checks for a QR code part by handing each of its three sections to that section's
 * checker. Each checker works under the part's location extended with the section's tab frame. The
 * order is basic settings, display settings, then dynamic graph, and all three report into the
 * same rule context.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.QRCodePart;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.QRCodePart
{
    /// <summary>
    /// チェック処理を実装したクラス。
    /// </summary>
    public class QRCodeChecker : IChecker
    {
        /// <summary>
        /// モデル。
        /// </summary>
        private readonly IQRCodeModel _model;

        /// <summary>
        /// <see cref="QRCodeChecker"/>クラスの
        /// 新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="model">コンポーネントモデル。</param>
        public QRCodeChecker([NotNull] IQRCodeModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");
            // モデルを保持する
            _model = model;
        }

        /// <summary>
        /// 型のコンパイルルール用チェック処理を行います。
        /// </summary>
        /// <param name="ruleContext">検査コンテキスト。</param>
        /// <param name="parentLocation">親の位置指定子。</param>
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            // コンテキストの確認
            if (ruleContext == null)
            {
                // Both arguments are checked before any section runs, so a null argument never
                // leaves a partial check behind.
                throw new ArgumentNullException("ruleContext");
            }
            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }

            // The tab frames are the same QRCodeLocationTable frames the address search uses, so a
            // location from a check result leads QRCodeLocationManager to the same section.
            new QRCodeNormalChecker(_model.NormalInfo)
                .Check(ruleContext, parentLocation.AppendNew(QRCodeLocationTable.NormalInfo));

            new DisplaySettingsWithConditionChecker(_model.DisplaySettings)
                .Check(ruleContext, parentLocation.AppendNew(QRCodeLocationTable.DisplaySetting));

            new DynamicGraphChecker(_model.DynamicGraphInfo)
                .Check(ruleContext, parentLocation.AppendNew(QRCodeLocationTable.DynamicGraphInfo));

        }
    }
}
