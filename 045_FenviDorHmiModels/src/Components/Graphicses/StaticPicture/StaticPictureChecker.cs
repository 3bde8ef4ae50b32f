/*
 * Runs rule checks for a static picture by handing the rule context to three sub-checkers in a
 * fixed order: dynamic graph, normal settings, then display settings. Each sub-checker gets a
 * child location made by appending the matching frame from StaticPictureLocationTable to the
 * parent location, so any warning it raises points into that settings area.
 */
namespace FenviDor.Hmi.Models.Components.Graphicses.StaticPicture
{
    using System;

    using Torvoto.Annotations;
    using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
    using FenviDor.Hmi.Components.Graphicses.StaticPicture;
    using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
    using FenviDor.Hmi.Models.Components.Graphicses.StaticPicture.StaticPictureNormal;
    using FenviDor.Hmi.Models.Rule;
    using FenviDor.Hmi.Rule;
    using FenviDor.Locating;

    /// <summary>
    /// <inheritdoc cref="IChecker"/>インターフェースの実装です。
    /// </summary>
    public class StaticPictureChecker : IChecker
    {
        #region Fields

        /// <summary>
        /// 図形設定を表すデータ。
        /// </summary>
        private readonly IStaticPictureModel _model;

        #endregion

        #region Constructors
        /// <summary>
        /// <see cref="StaticPictureChecker"/>の新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="model"><see cref="StaticPictureModel"/>を渡します。</param>
        /// <exception cref="ArgumentNullException"><paramref name="model"/>がnullです。</exception>
        public StaticPictureChecker([NotNull] IStaticPictureModel model)
        {
            // The model is kept for the checker's lifetime, and rejecting null here lets Check
            // read its DynamicGraph, StaticPictureNormal and DisplaySetting without testing the
            // model again.
            if(model == null)
            {
                throw new ArgumentNullException("model");
            }

            this._model = model;
        }
        #endregion

        #region Methods
        /// <summary>
        /// <see cref="IChecker" /> インターフェイスのメソッドです。
        /// </summary>
        /// <param name="ruleContext">
        /// 検査の警告を投げるルールコンテキストのオブジェクトを指定します。
        /// </param>
        /// <param name="parentLocation">
        /// 位置を表すオブジェクトを指定します。
        /// </param>
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            // Both arguments are checked before any sub-checker runs, so a null argument throws
            // before any warning reaches the rule context.
            if(ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }

            if(parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }

            // These appended frames are the same ones StaticPictureLocationManager matches when
            // resolving a location, so a warning's location can be followed back to the area that
            // raised it.
            new DynamicGraphChecker(this._model.DynamicGraph).Check(ruleContext, parentLocation.AppendNew(StaticPictureLocationTable.DynamicGraph));
            new StaticPictureNormalChecker(this._model.StaticPictureNormal).Check(ruleContext, parentLocation.AppendNew(StaticPictureLocationTable.StaticPictureNormal));
            new FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting.DisplaySettingChecker(this._model.DisplaySetting).Check(ruleContext, parentLocation.AppendNew(StaticPictureLocationTable.DisplayInfo));
        }

        #endregion
    }
}
