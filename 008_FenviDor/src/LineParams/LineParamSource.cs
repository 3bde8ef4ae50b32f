/*
 * Adapts line graphics to the gallery parameter strategy by handing the graphic, offset and
 * extended color to a shared line build helper.
 */
using System;
using System.Collections.Generic;
using FenviDor.Components.Graphicses;
using System.Windows;
using GalleryStrategies;
using LineGraphicsBuild;

namespace LineParams
{
    class LineParamSource : GraphicParamStrategy
    {
        public override IEnumerable<Tuple<FenviDor.GraphicsDesigner.Presentation.Win32.GraphicsType, FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery.IGraphParamGenerator>> CreateParamGenerators(FenviDor.GraphicsDesign.IGraphic graphic, Vector offset, FenviDor.Components.Parts.SwitchPart.GraphStateInfo extendedColor)
        {
            // The sequence holds exactly one element, and because this is an iterator, the cast
            // and build run only when the caller first enumerates it.
            yield return LineBuildHelpers.CreatePolygonGraphItem(CastGraphic<LineInfo>(graphic), offset, extendedColor);
        }
    }
}
