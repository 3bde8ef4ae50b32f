/*
 * Builds the graphics held by a status model as a switch-part layout. Build passes the children,
 * sorted by ZIndex, and the element builder to GraphicModelFactory.FeatchStructs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using BuildContexts;
using Torvoto.Annotations;
using FenviDor.Build.Common;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using GraphicBuilders;
using GraphicParts;

namespace StatusGraphics {
    internal class StatusGraphicBuilder : ISwitchPartLayout {
        /// <summary>
        /// This field has the base container type, because only its Graphics list is read after
        /// construction.
        /// </summary>
        private readonly GraphicContainerBaseModel _model;
        private readonly IGraphicElementBuilder _factory;
        public StatusGraphicBuilder (
            [NotNull]GraphStatusModel model, 
            [NotNull]IGraphicElementBuilder factory)
        {
            // A null argument throws ArgumentNullException at construction instead of failing
            // later in Build.
            if (model == null) throw new ArgumentNullException("model");
            if (factory == null) throw new ArgumentNullException("factory");
            _model = model;
            _factory = factory;
        }

        public IEnumerable<Tuple<uint, StructBase>> Build(Vector offset,
                                                                    double rw,
                                                                    double rh,
                                                                    GraphStateModel extendedColor, IBuildContext buildContext) {
            // No position of its own is added, so the caller's offset passes through unchanged:
            // (10, 20) stays (10, 20). The sort is ascending and keeps graphics with equal ZIndex
            // in list order.
            return GraphicModelFactory.FeatchStructs(_model.Graphics.OrderBy(p => p.ZIndex), offset, rw, rh, extendedColor, buildContext, _factory);
        }
    }
}
