/*
 * Searches a static text for a text match and reports where the match was found. Only the model's
 * comment is tested. When the search option accepts it, one result is yielded whose location is
 * the parent location, then the model's own frame, then the comment frame.
 */
namespace FenviDor.Hmi.Models.Components.Graphicses.StaticText
{
    using System;
    using System.Collections.Generic;

    using Torvoto.Annotations;
    using FenviDor.Hmi.Components.Graphicses.StaticText;
    using FenviDor.Hmi.Models.Text;
    using FenviDor.Hmi.SearchAndReplace;
    using FenviDor.Locating;

    /// <summary>
    /// 文字の検索を提供します。
    /// </summary>
    public class StaticTextTextSearcher : ITextSearcher
    {
        #region Fields

        /// <summary>
        /// 図形設定を表すデータを保持します。
        /// </summary>
        private readonly IStaticTextModel _staticTextModel;

        #endregion

        #region Constructors

        /// <summary>
        /// <see cref="StaticTextTextSearcher"/> の新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="staticTextModel">図形設定を表すデータ。</param>
        /// <exception cref="ArgumentNullException"><paramref name="staticTextModel"/> が null の場合。</exception>
        public StaticTextTextSearcher([NotNull] IStaticTextModel staticTextModel)
        {
            if (staticTextModel == null)
            {
                throw new ArgumentNullException("staticTextModel");
            }

            this._staticTextModel = staticTextModel;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Searches text.
        /// </summary>
        /// <param name="option">The search option.</param>
        /// <param name="parentLocation">The location of the parent.</param>
        /// <returns>The search results.</returns>
        public IEnumerable<TextSearchResult> SearchText(TextSearchOption option, Location parentLocation)
        {
            // Because the method is an iterator, these checks run only when the result is first
            // enumerated, not at the call itself.
            if (option == null)
            {
                throw new ArgumentNullException("option");
            }

            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }

            // The model supplies its own frame, so the result path identifies this particular
            // static text under the parent.
            var location = parentLocation.AppendNew(this._staticTextModel.GetLocationFrame());
            if (option.IsMatch(this._staticTextModel.Comment))
            {
                // At most one result is produced, and it carries the full comment text.
                yield return new TextSearchResult(location.AppendNew(StaticTextModel.LocationTable.Comment), this._staticTextModel.Comment);
            }
        }

        #endregion
    }
}
