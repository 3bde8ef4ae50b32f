/*
 * Adapts an alert-and-event model into the single keyed item a layout build collects;
 * CollectBuildItems is an iterator, so the event list is built lazily, afresh each time the
 * returned sequence is enumerated.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart;
using FenviDor.Build.Common;
using Torvoto.Annotations;
using LayoutBuild;
using BuildContexts;
using AlertAndEventMapping;

namespace AlertEventBuilders
{
    internal class AlertAndEventPartBuilder : ILayoutBuildItems
    {
        private readonly object _model;

        public AlertAndEventPartBuilder([NotNull] AlertAndEventModel model)
        {
            // Because _model is readonly, this check keeps it non-null for every later mapping
            // call.
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        public IEnumerable<Tuple<uint, StructBase>> CollectBuildItems(Vector offset, IBuildContext buildContext)
        {
            yield return new Tuple<uint, StructBase>(0x601,
                AlertAndEventMapper.BuildEventList(_model, buildContext, offset));
        }
    }
}
