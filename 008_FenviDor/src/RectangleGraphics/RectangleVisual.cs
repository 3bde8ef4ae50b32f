/*
 * Adapts a RectangleModel for geometry generation: a required model is stored at construction, and
 * GenerateGeometry feeds it, with offset and build context, into
 * RectangleGeometryFactory.BuildForRectangle, yielding a single keyed layout entry.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Torvoto.Annotations;
using FenviDor.Hmi.Models.Components.Graphicses.Rectangle;

namespace RectangleGraphics
{
    class RectangleVisual : DrawableBase
    {
        private readonly RectangleModel model;

        public RectangleVisual(
            [NotNull] RectangleModel model)
        {
            // Failing at construction keeps the stored model non-null for later geometry calls.
            if (ReferenceEquals(model, null))
                throw new ArgumentNullException("model");

            this.model = model;
        }

        public IEnumerable<Tuple<uint, GraphicLayoutInfo>> GenerateGeometry(Vector offset, ServiceHost.BuildContext buildContext)
        {
            // Nothing is built until the sequence is enumerated; a second enumeration builds the
            // rectangle again.
            yield return new Tuple<uint, GraphicLayoutInfo>(258,
                         RectangleGeometryFactory
                            .BuildForRectangle(model,
                                 buildContext,
                                 offset,
                                 null));
        }

    }


}
