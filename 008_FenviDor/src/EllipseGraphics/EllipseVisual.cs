/*
 * Adapts an EllipseModel for geometry generation: the constructor stores a required model, and
 * GenerateGeometry passes it to GeometryFactory.BuildForEllipse with the caller's offset and build
 * context, yielding one keyed layout result.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Torvoto.Annotations;
using FenviDor.Hmi.Models.Components.Graphicses.Ellipse;

namespace EllipseGraphics
{
    class EllipseVisual : DrawableBase
    {
        private readonly EllipseModel model;

        public EllipseVisual(
            [NotNull] EllipseModel model)
        {
            // Rejecting null up front lets GenerateGeometry use the model without checks.
            if (ReferenceEquals(model, null))
                throw new ArgumentNullException("model");

            this.model = model;
        }

        /// <summary>
        /// Being an iterator, the factory call is deferred until enumeration and repeats on each
        /// enumeration.
        /// </summary>
        public IEnumerable<Tuple<uint, GraphicLayoutInfo>> GenerateGeometry(Vector offset, ServiceHost.BuildContext buildContext)
        {
            yield return new Tuple<uint, GraphicLayoutInfo>(260,
                         GeometryFactory
                            .BuildForEllipse(model,
                                 buildContext,
                                 offset,
                                 null));
        }

    }


}
