/*
 * Wraps a sector ring model for layout building. The model is null-checked and stored once. Each
 * enumeration of CollectBuildItems yields one item keyed 262, built by
 * PieGraphBuilder.CreatePieStruct from the model, offset and context.
 */
using System;
using System.Collections.Generic;
using BuildContexts;
using LayoutBuild;
using Torvoto.Annotations;
using FenviDor.Build.Common;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Graphicses.SectorRing;
using PieBuilders;
using System.Windows;
# pragma warning disable 168
# pragma warning disable 414
# pragma warning disable 649

namespace SectorRingPresentation
{
    class SectorRingPathBuilder : ILayoutBuildItems
    {
        private readonly object _model;

        public SectorRingPathBuilder([NotNull] SectorRingModel model)
        {
            if (model == null)
                throw new ArgumentNullException( "model");
            _model = model;
        }

        public IEnumerable<Tuple<uint, StructBase>> CollectBuildItems(Vector offset, IBuildContext buildContext)
        {
            // Because this is an iterator, no struct is built when the method is called, and a new
            // one is built on every enumeration.
            yield return new Tuple<uint, StructBase>(262, PieGraphBuilder.CreatePieStruct(_model, buildContext, offset, null));
        }
    }
}
