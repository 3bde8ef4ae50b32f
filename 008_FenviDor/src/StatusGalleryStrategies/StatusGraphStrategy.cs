/*
 * Expands a GraphStatusInfo into the generators of its Graphicses, taken in the order
 * OrderByZIndex returns.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery;
using FenviDor.HMI;
using GalleryStrategies;

namespace StatusGalleryStrategies
{
    /// <summary>
    /// HMI库的图形类型。
    /// </summary>
    internal class StatusGraphStrategy : GraphicParamStrategy
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override IEnumerable<Tuple<GraphicsType, IGraphParamGenerator>> CreateParamGenerators(IGraphic graphic, Vector offset,
            GraphStateInfo stateInfo)
        {
            var graphHmi = CastGraphic<GraphStatusInfo>(graphic);
            var arrangedGraphics = graphHmi.Graphicses.OrderByZIndex();
            // Unlike the group strategy, this adds no position, so the children get the caller's
            // offset and state info unchanged.
            return CreateChildParamGenerators(arrangedGraphics, offset, stateInfo);
        }
    }
}
