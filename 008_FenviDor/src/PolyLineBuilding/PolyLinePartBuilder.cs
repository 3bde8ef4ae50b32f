/*
 * Wraps one polyline model so that a layout build can collect it as a single keyed item, compiled
 * at the caller's offset.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using FenviDor.Build.Common;
using FenviDor.Hmi.Models.Components.Graphicses.PolyLine;
using BuildContexts;
using GraphBuilding;
using LayoutBuild;

namespace PolyLineBuilding
{
    internal class PolyLinePartBuilder : ILayoutBuildItems
    {
        private readonly PolyLineModel _model;

        public PolyLinePartBuilder([Torvoto.Annotations.NotNull] PolyLineModel model)
        {
            // Failing here keeps a null model from reaching the line builder later, during
            // enumeration.
            if (model == null)
                throw new ArgumentNullException("model");
            _model = model;
        }


        public IEnumerable<Tuple<UInt32, StructBase>> CollectBuildItems(Vector offset, IBuildContext buildContext)
        {
            // This runs lazily, so the line is compiled only when the sequence is enumerated, and
            // again on each enumeration.
            yield return
                new Tuple<UInt32, StructBase>(257u,
                    PolyLineBuilder.BuildCompiledLine(_model, buildContext, offset, null));
        }
    }
}
