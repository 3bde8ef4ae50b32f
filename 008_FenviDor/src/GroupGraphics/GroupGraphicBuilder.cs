/*
 * Builds a group's child graphics as a switch-part layout. Build moves the caller's offset by the
 * group's own GraphicsPosition, sorts the children by ZIndex and passes them, with the stored
 * element builder, to GraphicModelFactory.FeatchStructs. It returns the tagged structs that call
 * produces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using BuildContexts;
using Torvoto.Annotations;
using FenviDor.Build.Common;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using GraphicBuilders;
using GraphicParts;

namespace GroupGraphics {
    internal class GroupGraphicBuilder : ISwitchPartLayout {
        private readonly GroupGraphicModel _model;
        private readonly IGraphicElementBuilder _factory;

        /// <summary>
        /// Both dependencies are required; a null throws ArgumentNullException here at construction
        /// rather than later inside Build.
        /// </summary>
        public GroupGraphicBuilder([NotNull]GroupGraphicModel model, [NotNull]IGraphicElementBuilder factory) {
            if (model == null) throw new ArgumentNullException("model");
            if (factory == null) throw new ArgumentNullException("factory");
            _model = model;
            _factory = factory;
        }

        public IEnumerable<Tuple<uint, StructBase>> Build( Vector offset,
                                                           double rw,
                                                           double rh,
                                                           GraphStateModel extendedColor, IBuildContext buildContext) {

	        // The offsets add up: an offset of (10, 20) with a GraphicsPosition of (5, 5) builds
	        // the children at (15, 25).
	        var off = _model.GraphicsPosition;
            var nextOffset = new Vector(offset.X + off.X, offset.Y + off.Y);

            // OrderBy sorts ascending and keeps ties in order, so the lowest ZIndex comes first
            // and graphics with equal ZIndex keep their list order.
            return GraphicModelFactory.FeatchStructs(_model.Graphics.OrderBy(p => p.ZIndex),
				nextOffset, rw, rh, extendedColor, buildContext, _factory);
        }
    }
}
