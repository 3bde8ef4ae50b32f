/*
 * Runs rule checks on a G-code editor's display settings, font and general info. Each check runs
 * under its own tab frame appended to the parent location, so any finding points to the tab where
 * the value is edited. The sub-checkers run in the order written, all against the same rule
 * context.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.GCodeEditorPart;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.KeyBoardSet;
using FenviDor.Hmi.Models.Font;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
namespace FenviDor.Hmi.Models.Components.Parts.GCodeEditor
{
    public class GCodeEditorChecker : IChecker
    {
        #region Fields

        private readonly IGCodeEditorModels _model;

        #endregion

        #region Construction

        public GCodeEditorChecker([NotNull] IGCodeEditorModels model)
        {
            if (model == null)
                throw new ArgumentNullException("model");

            _model = model;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Both arguments are checked before any sub-checker runs, so a null argument throws before
        /// any rule result is recorded.
        /// </summary>
        public void Check([NotNull] IRuleContext ruleContext, [NotNull] Location parentLocation)
        {
            if (ruleContext == null) throw new ArgumentNullException("ruleContext");
            if (parentLocation == null) throw new ArgumentNullException("parentLocation");

            new DisplaySettingsWithConditionChecker(_model.DisplaySettings).Check(ruleContext, parentLocation.AppendNew(GCodeEditorLocationTable.DisplaySettings));
            // The font check is placed under this table's FontSettings tab.
            new NewFontWithFontStyleChecker(_model.FontData.FontWithStyleData).Check(ruleContext, parentLocation.AppendNew(GCodeEditorLocationTable.FontSettings));
            new GCodeEditorNormalChecker(_model.NormalInfo).Check(ruleContext, parentLocation.AppendNew(GCodeEditorLocationTable.NormalInfo));
        }
        #endregion
    }
}
