/*
 * Wraps a disk curve model so the layout build can collect it as one item tagged with type code
 * 1796.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Torvoto.Annotations;
using FenviDor.Build.Common;
using FenviDor.Hmi.Models.Components.Parts.DiskCurvePart;
using BuildContexts;
using LayoutBuild;

namespace DiskCurveBuilders
{
    internal class DiskCurveBuilder : ILayoutBuildItems
    {
        private readonly object _model;

        public DiskCurveBuilder([NotNull] DiskCurveModel model)
        {
            // Rejecting null here keeps the later cast from handing a missing model to the build
            // helper.
            if (model == null)
                throw new ArgumentNullException(nameof(model));

            _model = model;
        }

        public IEnumerable<Tuple<uint, StructBase>> CollectBuildItems(Vector offset, IBuildContext buildContext)
        {
            uint type = 1796u;

            // The iterator runs lazily, so the helper is only called once the sequence is
            // enumerated, and again on each enumeration.
            yield return new Tuple<uint, StructBase>(type, (StructBase)DiskCurveBuildHelpers.BuildDiskCurveData((DiskCurveModel)_model, buildContext, offset));
        }
    }
}
