/*
 * Runs the rule checks for a timer list in two passes. First, each timer's function settings go
 * through TimerFunctionChecker at the location parent, TimerList, timer index, TimerFunctionInfo.
 * Then every address gathered by TimerListAddressProvider is checked at the location the provider
 * reports for it.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.TimerPart.Function;
using FenviDor.Hmi.Models.Window;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using System.Linq;
using System.Collections.Generic;
using FenviDor.Hmi.SearchAndReplace.Address;


namespace FenviDor.Hmi.Models.Components.Parts.TimerPart
{
    public class TimerListChecker
    {
        private readonly ITimerListModel _model;

        public TimerListChecker([NotNull] ITimerListModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        public void Check([NotNull] IRuleContext ruleContext, [NotNull] Location parentLocation)
        {
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }
            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }

            // A null timer collection is checked as an empty one, so the first pass does nothing.
            var items = _model.Timers == null ? new List<ITimerItemModel>() : _model.Timers.ToList();

            var incidentLocation =
                parentLocation.AppendNew(WindowLocationTable.ProperitesTable.TimerLocation.TimerList);
            foreach (var item in items)
            {
                // For the timer at index 2, the location is parentLocation, then the TimerList
                // frame, then index frame 2, then TimerFunctionInfo.
                new TimerFunctionChecker(item.TimerFunctionInfo).Check(ruleContext, incidentLocation.AppendNew(
                    TimerPartLocationTable.GetIndexLocationFrame(items.IndexOf(item))).AppendNew(TimerPartLocationTable.TimerFunctionInfo));
            }

            // Each result pairs an address with its location, so each address is checked against
            // the place where it sits.
            foreach (var p in new TimerListAddressProvider(_model).GetAddresses(parentLocation))
            {
                p.Address.Check(ruleContext, p.Location);
            }

        }
    }
}
