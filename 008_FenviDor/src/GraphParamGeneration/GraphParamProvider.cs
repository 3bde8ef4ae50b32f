/*
 * Yields exactly one graph parameter entry for a graphic, built by the factory from the graphic's
 * LineInfo value, the offset and the state info.
 */
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery;
using lbtpmGmSsOGE4dfIoZq;
using sfBCuiUnfdauJplSWRh;
using System;
using System.Collections.Generic;
using System.Windows;

namespace GraphParamGeneration;

internal class GraphParamProvider : GraphParamProviderBase
{
    public override IEnumerable<Tuple<GraphicsType, IGraphParamGenerator>> EnumerateGraphParams(
      IGraphic graphic,
      Vector offset,
      GraphStateInfo extendedColor)
    {
        // The iterator is lazy, so the factory call runs only when the caller enumerates it.
        yield return GraphParamFactory.XJu3A9glqq(Mk8pcivFno<LineInfo>(graphic), offset, extendedColor);
    }
}
