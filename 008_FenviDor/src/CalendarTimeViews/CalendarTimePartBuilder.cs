/*
 * Adapts a calendar-and-time model to the layout build: the constructor rejects null and keeps the
 * model, and CollectBuildItems yields one item keyed 771 whose struct is a clock edit built by
 * CalendarClockBuilder from the model, build context and offset.
 */
using System;
using Torvoto.Annotations;
using System.Windows;
using FenviDor.Build.Common;
using BuildContexts;
using LayoutBuild;
using System.Collections.Generic;
using CalendarTimeBuilder;

namespace CalendarTimeViews
{
    internal class CalendarTimePartBuilder : ILayoutBuildItems
    {
        private readonly object _model;

        public
            CalendarTimePartBuilder([NotNull] FenviDor.Hmi.Models.Components.Parts.HelpToolsPart.CalendarAndTimeModel
                                    model)
        {
            if (model == null)
                throw new ArgumentNullException(nameof(model));

            _model = model;
        }

        public
            IEnumerable<Tuple<uint, StructBase>>
            CollectBuildItems(Vector offset, IBuildContext buildContext)
        {
            // Deferred: CreateClockEdit is not called until the caller enumerates the result, and
            // it is called again on every enumeration, so each pass builds a fresh struct.
            yield return new Tuple<uint, StructBase>(771u,
                                                         CalendarClockBuilder.CreateClockEdit(
                                                             (FenviDor.Hmi.Models.Components.Parts.HelpToolsPart.CalendarAndTimeModel)
                                                                    _model, buildContext,
                                                                                                   offset));
        }
    }
}
