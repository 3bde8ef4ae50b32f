/*
 * Adapts a polygon model to the layout build interface: the constructor rejects null and keeps the
 * model, and CollectBuildItems lazily yields exactly one keyed struct converted from it by
 * ToCmpPolygon.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using Torvoto.Annotations;
using FenviDor.Build.Common;
using FenviDor.Hmi.Models.Components.Graphicses.Polygon;
using BuildContexts;
using LayoutBuild;
using PolygonBuildHelpers;

namespace PolygonGenerators
{
    internal class PolygonPartBuilder : ILayoutBuildItems
    {
        private readonly object _model;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public PolygonPartBuilder([NotNull] PolygonModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");
            _model = model;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<Tuple<uint, StructBase>> CollectBuildItems(Vector offset, IBuildContext buildContext)
        {
            // The model is passed as a plain object, with null as the last argument. The
            // conversion reruns each time the caller enumerates the result.
            yield return new Tuple<uint, StructBase>(259, PolygonBuildExtensions.ToCmpPolygon(_model, buildContext, offset, null));
        }
    }
}
