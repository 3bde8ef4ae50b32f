/*
 * Runs the rule checks of a scale component by delegating first to the normal-info checker and
 * then to the display-setting checker. Each gets the parent location extended by the matching
 * ScaleLocationTable frame, so anything it reports points into the right part.
 */
#region using

using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Graphicses.Scale;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using FenviDor.Hmi.Models.Components.Graphicses.Scale.Normal;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;

#endregion

namespace FenviDor.Hmi.Models.Components.Graphicses.Scale
{
    public class ScaleChecker : IChecker
    {
        private readonly IScaleModel _model;

        public ScaleChecker([NotNull]IScaleModel model)
        {
            #region Contracts

            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            #endregion

            _model = model;
        }

        /// <summary>
        /// Neither argument is checked for null here, so a null parentLocation fails at the first
        /// AppendNew call.
        /// </summary>
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            new ScaleNormalChecker(_model.NormalInfo).Check(ruleContext, parentLocation.AppendNew(ScaleLocationTable.NormalInfo));

            new DisplaySettingChecker(_model.DisplaySetting).Check(ruleContext, parentLocation.AppendNew(ScaleLocationTable.DisplaySetting));
        }
    }
}
