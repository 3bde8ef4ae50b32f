/*
 * Gives the gallery a single graph parameter, built from the graphic read as SectorRingInfo
 * together with the caller's offset and state info.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery;
namespace Graphics.Gallery.Iterators
{
    class YieldingParamProvider : GraphParamProviderBase
    {
        public override IEnumerable<Tuple<GraphicsType, IGraphParamGenerator>> BuildParams(IGraphic graphic, Vector offset, GraphStateInfo extendedColor)
        {
            // Because this is an iterator, nothing is built until the result is enumerated, and
            // each enumeration builds a fresh tuple.
            yield return
                ParamFactory.bJAlym9Ocw(this.CXHZ5KAbkD<SectorRingInfo>(graphic), offset, extendedColor);
        }
    }
}
