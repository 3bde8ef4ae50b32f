/*
 * Two strategies turn a graphic into one graphics-type and parameter-generator pair, polylines
 * through a polygon builder and rectangles through a conversion extension, with the offset and
 * state info passed through unchanged.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery;

using FenviDor.GraphicsDesign;
using FenviDor.Components.Graphicses;

using GalleryStrategies;
using GraphBuilding;
using GraphicsConversion;

using GraphStateInfo = FenviDor.Components.Parts.SwitchPart.GraphStateInfo;

namespace GraphStateGenerators
{
  internal class PolyLineParamGenerator : GraphicParamStrategy
  {
    /// <summary>
    /// Because this is an iterator, the cast and builder call run only when the sequence is
    /// enumerated, not when this method is called.
    /// </summary>
    public override IEnumerable<Tuple<GraphicsType, IGraphParamGenerator>> CreateParamGenerators(IGraphic graphic, Vector offset, GraphStateInfo extendedColor)
    {
      yield return PolyLineBuilder.CreatePolygonGraphParam(
        CastGraphic<PolyLineInfo>(graphic),
        offset,
        extendedColor
        );
    }
  }
}

namespace RectangleGenerators
{
  internal class RectangleParamGenerator : GraphicParamStrategy
  {
    /// <summary>
    /// Yields a single pair, built lazily as in the polyline case.
    /// </summary>
    public override IEnumerable<Tuple<GraphicsType, IGraphParamGenerator>> CreateParamGenerators(IGraphic graphic, Vector offset, GraphStateInfo extendedColor)
    {
      yield return GraphicsConversionExtensions.CreateRectGraphItem(
        CastGraphic<RectangleInfo>(graphic),
        offset,
        extendedColor
        );
    }
  }
}
