/*
 * Validates a calendar-and-time part by running the checkers for normal info, graph property,
 * display settings and dynamic graph, each under its own tab frame appended to parentLocation. All
 * results go into the shared ruleContext, so each problem is reported at the section that owns it.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.HelpToolsPart.CalendarAndTime;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.HelpToolsPart.CalendarAndTime
{
    public class CalendarAndTimeChecker : IChecker
    {
        private readonly ICalendarAndTimeModel _model;

        public CalendarAndTimeChecker([NotNull] ICalendarAndTimeModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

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

            // The sections are checked in turn with no early exit, so errors from all four are
            // gathered in one pass. A checker that throws stops the ones after it.
            new CalendarAndTimeNormalChecker(_model.NormalInfo).Check(ruleContext, parentLocation.AppendNew(CalendarAndTimeLocationTable.NormalInfo));
            new GraphPropertyChecker(_model.GraphProperty).Check(ruleContext, parentLocation.AppendNew(CalendarAndTimeLocationTable.GraphProperty));
            new DisplaySettingsWithConditionChecker(_model.DisplaySettings).Check(ruleContext, parentLocation.AppendNew(CalendarAndTimeLocationTable.DisplaySetting));
            new DynamicGraphChecker(_model.DynamicGraphInfo).Check(ruleContext, parentLocation.AppendNew(CalendarAndTimeLocationTable.DynamicGraphInfo));
        }
    }
}
