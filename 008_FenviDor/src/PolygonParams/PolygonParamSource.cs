/*
 * Adapts polygon graphics to the gallery parameter strategy, turning one graphic into a single
 * type-and-generator pair through a polygon build extension.
 */
using System;
using System.Collections.Generic;
using FenviDor.Components.Graphicses;
using PolygonBuildHelpers;
using System.Windows;
using GalleryStrategies;

namespace PolygonParams
{
    class PolygonParamSource : GraphicParamStrategy
    {
        public override IEnumerable<Tuple<FenviDor.GraphicsDesigner.Presentation.Win32.GraphicsType, FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery.IGraphParamGenerator>> CreateParamGenerators(FenviDor.GraphicsDesign.IGraphic graphic, Vector offset, FenviDor.Components.Parts.SwitchPart.GraphStateInfo extendedColor)
        {
            // Runs lazily on enumeration: the graphic is cast to PolygonInfo then, and the offset
            // and extended color reach the extension as given.
            yield return PolygonBuildExtensions.ToGalleryGraphItem(CastGraphic<PolygonInfo>(graphic), offset, extendedColor);
        }
    }
}
