/*
 * Expands a group into its children's parameter generators. It adds the group's own position to
 * the incoming offset, so nested groups build up their positions.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery;
using GalleryStrategies;

namespace GroupGalleryStrategies
{
    internal class GroupGraphStrategy : GraphicParamStrategy
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override IEnumerable<Tuple<GraphicsType, IGraphParamGenerator>> CreateParamGenerators(IGraphic graphic, Vector offset,
            GraphStateInfo stateInfo)
        {
            var groupGraphic = CastGraphic<GroupGraphicInfo>(graphic);
            var position = groupGraphic.GraphicsPosition;
            // Example: an offset of (10, 5) and a position of (3, 4) give the children an offset
            // of (13, 9). A group inside this one then adds its own position on top of that.
            var groupOffset = new Vector(offset.X + position.X, offset.Y + position.Y);

            // Children are passed in the order OrderByZIndex returns, and SelectMany keeps that
            // order in the flattened result.
            var arrangedGraphics = groupGraphic.Graphicses.OrderByZIndex();
            return CreateChildParamGenerators(arrangedGraphics, groupOffset, stateInfo);
        }
    }
}
