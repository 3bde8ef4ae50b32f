/*
 * Wraps a rectangle model as a switch-part layout. The constructor requires a model, and Build
 * yields one pair: a fixed numeric tag and the rectangle graph built from the model, build
 * context, offset and colour state.
 */
namespace RectangleDrawing
{
    #region

    using System;
    using System.Collections.Generic;
    using System.Windows;

    using Torvoto.Annotations;
    using FenviDor.Build.Common;
    using FenviDor.Hmi.Models.Components.Graphicses.Rectangle;
    using FenviDor.Hmi.Models.Components.Parts.SwitchPart;

    using GraphicParts;
    using GraphicsConversion;

    #endregion

    internal class RectangleRenderer : ISwitchPartLayout
    {
        private readonly RectangleModel model;

        public RectangleRenderer([NotNull] RectangleModel model)
        {
            if(model == null)
            {
                throw new ArgumentNullException("model");
            }

            this.model = model;
        }

        public IEnumerable<Tuple<uint, StructBase>> Build(Vector offset, double scale, double fontSize, GraphStateModel extendedColor, BuildContexts.IBuildContext buildContext)
        {
            // Because this is an iterator, the conversion runs only when the sequence is
            // enumerated, and again on each pass.
            yield return new Tuple<uint, StructBase>(258u, GraphicsConversionExtensions.CreateRectangleGraph(this.model, buildContext, offset, extendedColor));
        }
    }
}
