/*
 * Adapts an arc model into the single keyed item a layout build collects; as an iterator,
 * CollectBuildItems builds the arc component lazily, once per enumeration, passing null as its
 * last argument.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using FenviDor.Hmi.Models.Components.Graphicses.Arc;
using FenviDor.Build.Common;
using Torvoto.Annotations;
using LayoutBuild;
using BuildContexts;

namespace ArcBuilders
{
    internal class ArcBuilder : ILayoutBuildItems
    {
        private readonly object _model;

        public ArcBuilder([NotNull] ArcModel model)
        {
            // This check means the readonly _model is non-null whenever CollectBuildItems runs.
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        public IEnumerable<Tuple<uint, StructBase>> CollectBuildItems(Vector offset, IBuildContext buildContext)
        {
            yield return new Tuple<uint, StructBase>(0x105,
                global::ArcGraphicsBuild.ArcBuilder.BuildArcComponent(_model, buildContext, offset, null));
        }
    }
}
