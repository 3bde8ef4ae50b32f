/*
 * Supplies the gallery parameter generator for an ellipse: the graphic is cast to EllipseInfo and
 * passed, with the offset and state info, to the ellipse factory's CreateGalleryItem.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.SwitchPart;
using GraphicsType = FenviDor.GraphicsDesigner.Presentation.Win32.GraphicsType;
using IGraphParamGenerator
    = FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery.IGraphParamGenerator;

namespace EllipseGraphParams
{
    class EllipseGraphParamProvider : GalleryStrategies.GraphicParamStrategy
    {
        public override IEnumerable<Tuple<GraphicsType, IGraphParamGenerator>>
            CreateParamGenerators(FenviDor.GraphicsDesign.IGraphic graphic,
                Vector offset,
                GraphStateInfo extendedColor)
        {
            // A single pass yields exactly one pair; the cast and the factory call wait until the
            // caller first enumerates the sequence.
            for (var i = 0; i < 1; i++)
                yield return global::Graphics.EllipseBuilder.EllipseStructFactory.CreateGalleryItem(
                    this.CastGraphic<EllipseInfo>(graphic),
                    offset,
                    extendedColor);
        }
    }
}
