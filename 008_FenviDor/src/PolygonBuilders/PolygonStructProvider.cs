/*
 * Wraps a polygon model so it can serve as a switch-part layout, handing it to
 * PolygonBuildExtensions.ToCmpPolygon as one keyed structure.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Torvoto.Annotations;
using FenviDor.Build.Common;
using FenviDor.Hmi.Models.Components.Graphicses.Polygon;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using BuildContexts;
using GraphicParts;
using PolygonBuildHelpers;

namespace PolygonBuilders
{
    internal class PolygonStructProvider : ISwitchPartLayout
    {
        private readonly object _model;

        public PolygonStructProvider([NotNull] PolygonModel model)
        {
            // The null check at construction is what lets Build forward the model without one.
            if (model == null) throw new ArgumentNullException(nameof(model));
            _model = model;
        }

        public IEnumerable<Tuple<uint, StructBase>> Build(Vector offset, double width, double height, GraphStateModel extendedColor, IBuildContext buildContext)
        {
            // Exactly one pair; the conversion reruns on each enumeration, ignoring width and
            // height.
            yield return new Tuple<uint, StructBase>(259u, PolygonBuildExtensions.ToCmpPolygon(_model, buildContext, offset, extendedColor));
        }
    }
}
