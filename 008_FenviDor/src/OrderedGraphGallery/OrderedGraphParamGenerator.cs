/*
 * Builds parameter generators for a container graphic by ordering its child graphics with
 * OrderByZIndex and handing them to DrawGraphics with the same offset and state colours.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;

using FenviDor.GraphicsDesign;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.HMI;

using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery;

namespace OrderedGraphGallery
{
    internal class OrderedGraphParamGenerator : GraphParamGeneratorBase
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override IEnumerable<Tuple<GraphicsType, IGraphParamGenerator>> CreateParamGenerators(IGraphic graphic, Vector offset, GraphStateInfo extendedColor)
        {
            // This method is not an iterator, so this line runs at call time, and the explicit
            // cast throws InvalidCastException if the converted model is not that container type.
            IEnumerable<IGraphic> graphics = ((GraphicContainerBase<GraphStatusInfo>)this.ConvertModel<GraphStatusInfo>(graphic)).Graphicses.OrderByZIndex();

            return DrawGraphics(graphics, offset, extendedColor);
        }
    }
}
