/*
 * Turns the child graphics of a graphic read as GraphStatusInfo into gallery parameters, passing
 * them on sorted by z-index.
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
using FenviDor.HMI;
namespace Graphics.Gallery
{
    class ZOrderedParamProvider : GraphParamProviderBase
    {
        public override IEnumerable<Tuple<GraphicsType, IGraphParamGenerator>> BuildParams(IGraphic graphic, Vector offset, GraphStateInfo extendedColor)
        {
            // OrderByZIndex fixes the order in which sAlZn7qFZB receives the children, together
            // with the caller's offset and state info.
            IEnumerable<IGraphic> graphics = this.CXHZ5KAbkD<GraphStatusInfo>(graphic).Graphicses.OrderByZIndex();
            return sAlZn7qFZB(graphics, offset, extendedColor);
        }
    }
}
