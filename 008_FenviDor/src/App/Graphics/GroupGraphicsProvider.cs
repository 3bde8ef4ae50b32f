/*
 * Turns a group of graphics into layout build items: the caller's origin is shifted by the group's
 * own position, and the graphics, sorted by ZIndex, go with that point and the injected element
 * factory to the shared static builder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using BuildContexts;
using Torvoto.Annotations;
using FenviDor.Build.Common;
using FenviDor.Hmi.Models.Components;
using GraphicFactories;
using LayoutBuild;
// ReSharper disable UnusedMember.Global

namespace App.Graphics {
    internal class GroupGraphicsProvider : ILayoutBuildItems {
        private readonly GroupGraphicModel _model;
        private readonly IGraphicElementFactory _factory;

        public GroupGraphicsProvider([NotNull] GroupGraphicModel model, [NotNull] IGraphicElementFactory factory) {
            if (model == null) {
                throw new ArgumentNullException(nameof(model));
            }
            if (factory == null) {
                throw new ArgumentNullException(nameof(factory));
            }
            _model = model;
            _factory = factory;
        }

        public IEnumerable<Tuple<uint, StructBase>> CollectBuildItems(Vector a, IBuildContext b) {
            var givenPosition = _model.GraphicsPosition;
            // Offsets add per axis: origin (10, 5) with group position (3, 4) gives (13, 9).
            var realVector = new Vector(a.X + givenPosition.X, a.Y + givenPosition.Y);
            // Lower ZIndex comes first, and OrderBy keeps model order for ties.
            return GraphicElementFactory.BuildGraphics(_model.Graphics.OrderBy(t => t.ZIndex), realVector, b, _factory);
        }
    }
}
