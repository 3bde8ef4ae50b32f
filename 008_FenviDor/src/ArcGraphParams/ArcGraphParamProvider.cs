/*
 * Supplies the gallery parameter generator for an arc: the graphic is cast to ArcInfo and passed,
 * with the offset and state info, to the arc builder.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.SwitchPart;
using GraphicsType = FenviDor.GraphicsDesigner.Presentation.Win32.GraphicsType;
using IGraphParamGenerator
    = FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery.IGraphParamGenerator;

namespace ArcGraphParams
{
    class ArcGraphParamProvider : GalleryStrategies.GraphicParamStrategy
    {
        public override IEnumerable<Tuple<GraphicsType, IGraphParamGenerator>>
            CreateParamGenerators(FenviDor.GraphicsDesign.IGraphic graphic,
                Vector offset,
                GraphStateInfo extendedColor)
        {
            // The loop body runs once, so exactly one pair is yielded; as an iterator, nothing is
            // cast or built until the caller enumerates.
            for (var i = 0; i < 1; i++)
                yield return ArcGraphicsBuild.ArcBuilder.CreateArcGraphParam(
                    this.CastGraphic<ArcInfo>(graphic),
                    offset,
                    extendedColor);
        }
    }
}
