/*
 * Validates a file browser component model by handing its two child parts to their own checkers:
 * the display settings go to DisplaySettingsWithConditionChecker and the normal info to
 * FileBrowserNormalChecker. Each child is checked against a location built from the caller's
 * parent location plus the matching frame in FileBrowserLocationTable, so anything the child
 * checkers report sits under that frame.
 */
using System;

using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.FileBrowserPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;

namespace FenviDor.Hmi.Models.Components.Parts.FileBrowserPart
{
    /// <summary>
    /// <see cref="IFileBrowserModel"/>をチェックします。
    /// </summary>
    /// <remarks>
    /// <see cref="IFileBrowserModel"/>と子要素はここでチェックします。<see cref="ComponentBaseChecker"/>はチェックしません。
    /// </remarks>
    public class FileBrowserChecker : IChecker
    {
        /// <summary>
        /// Model whose parts are checked; it is never null, because the constructor rejects null.
        /// </summary>
        private readonly IFileBrowserModel _model;

        /// <summary>
        /// <see cref="FileBrowserChecker"/>の新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="model">設定する<see cref="IFileBrowserModel"/>。</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="model"/>が<see langword="null"/>です。
        /// </exception>
        public FileBrowserChecker([NotNull] IFileBrowserModel model)
        {
            this._model = model ?? throw new ArgumentNullException(nameof(model));
        }

        #region Implementation of IChecker

        /// <inheritdoc/>
        public void Check([NotNull] IRuleContext ruleContext, [NotNull] FenviDor.Locating.Location parentLocation)
        {
            // Both arguments are checked first, so nothing is checked when either one is null.
            if (ruleContext == null)
                throw new ArgumentNullException(nameof(ruleContext));
            if (parentLocation == null)
                throw new ArgumentNullException(nameof(parentLocation));

            // 表示設定

            var displaySettingsChecker = new DisplaySettingsWithConditionChecker(this._model.DisplaySettings);
            displaySettingsChecker.Check(ruleContext, parentLocation.AppendNew(FileBrowserLocationTable.DisplaySettings));

            // 通常情報

            var checker = new FileBrowserNormalChecker(this._model.NormalInfo);
            // Normal info is checked after the display settings, under the NormalInfo frame rather
            // than the DisplaySettings one.
            checker.Check(ruleContext, parentLocation.AppendNew(FileBrowserLocationTable.NormalInfo));
        }

        #endregion
    }
}
