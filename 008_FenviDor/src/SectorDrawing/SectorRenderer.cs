/*
 * Wraps a sector model as a switch-part layout. The constructor requires a model, and Build yields
 * one pair: a fixed numeric tag and the pie graph that the pie helper builds from the model, build
 * context, offset and colour state.
 */
namespace SectorDrawing
{
    #region

    using System;
    using System.Collections.Generic;
    using System.Windows;

    using Torvoto.Annotations;
    using Torvoto.Pie.Graphics;
    using FenviDor.Build.Common;
    using FenviDor.Hmi.Models.Components.Graphicses.Sector;
    using FenviDor.Hmi.Models.Components.Parts.SwitchPart;

    using GraphicParts;

    #endregion

    internal class SectorRenderer : ISwitchPartLayout
    {
        private readonly SectorModel model;

        public SectorRenderer([NotNull] SectorModel model)
        {
            // Rejecting null here means Build can pass the model on without checking it.
            if(model == null)
            {
                throw new ArgumentNullException("model");
            }

            this.model = model;
        }

        public IEnumerable<Tuple<uint, StructBase>> Build(Vector offset, double scale, double fontSize, GraphStateModel extendedColor, BuildContexts.IBuildContext buildContext)
        {
            // The pie graph is built lazily, once per enumeration.
            yield return new Tuple<uint, StructBase>(262u, PieGraphHelpers.BuildPieGraph(this.model, buildContext, offset, extendedColor));
        }
    }
}
