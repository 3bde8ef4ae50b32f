/*
 * Validates an alert-and-event component against the rule context by running one checker per
 * section of its model. The order is fixed: normal info, query info, display settings, then the
 * table drawing's printing settings. Each checker receives parentLocation extended by the
 * section's tab frame, so anything it reports points at that tab.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.AlertAndEventPart;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart
{
    public class AlertAndEventChecker : IChecker
    {
        private readonly IAlertAndEventModel _model;

        public AlertAndEventChecker([NotNull] IAlertAndEventModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        /// <summary>
        /// Both arguments are required because every section checker reports into ruleContext and
        /// builds its location from parentLocation. The query section is checked only when the
        /// alarm category is not History; the other three sections are checked regardless.
        /// </summary>
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }

            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }
            new AlertAndEventNormalChecker(_model.NormalInfo).Check(ruleContext, parentLocation.AppendNew(AlertAndEventLocationTable.NormalInfo));

            if (_model.NormalInfo.AlarmCategory != AlarmCategory.History)
            {
                new AlertAndEventQueryChecker(_model.QueryInfo).Check(ruleContext, parentLocation.AppendNew(AlertAndEventLocationTable.QueryInfo));
            }
            new DisplaySettingsWithConditionChecker(_model.DisplaySettings).Check(ruleContext, parentLocation.AppendNew(AlertAndEventLocationTable.DisplaySetting));
            new PrinttingSettingChecker(_model.TableDrawing.PrinttingSettingInfo).Check(ruleContext, parentLocation.AppendNew(AlertAndEventLocationTable.TableDrawing));
        }
    }
}
