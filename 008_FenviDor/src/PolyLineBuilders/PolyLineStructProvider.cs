/*
 * Wraps a polyline model so it can serve as a switch-part layout, handing it to PolyLineBuilder as
 * one keyed structure.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Torvoto.Annotations;
using FenviDor.Build.Common;
using FenviDor.Hmi.Models.Components.Graphicses.PolyLine;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using BuildContexts;
using GraphicParts;
using GraphBuilding;

namespace PolyLineBuilders
{
    internal class PolyLineStructProvider : ISwitchPartLayout
    {
        private readonly object _model;

        public PolyLineStructProvider([NotNull] PolyLineModel model)
        {
            // Null is refused here, so Build passes the stored model on without its own check.
            if (model == null) throw new ArgumentNullException(nameof(model));
            _model = model;
        }

        public IEnumerable<Tuple<uint, StructBase>> Build(Vector offset, double width, double height, GraphStateModel extendedColor, IBuildContext buildContext)
        {
            // Compiled lazily, once per enumeration of the sequence; width and height go unused.
            yield return new Tuple<uint, StructBase>(257u, PolyLineBuilder.BuildCompiledLine(_model, buildContext, offset, extendedColor));
        }
    }
}
