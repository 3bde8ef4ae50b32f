/*
 * Handles a group graphic by casting it to its group model and handing its child graphics, with
 * the same scale factors, to the base strategy's element selection, so the group adds no picture
 * of its own.
 */
namespace GroupGraphics
{
    using System.Collections.Generic;
    using FenviDor.Hmi.Components;
    using FenviDor.Hmi.Models.Components;
    using GraphicExtensions;
    using GraphicStrategies;
    using PictureTagging;

    internal class GroupGraphicProvider : GraphicStrategy
    {
        public override IEnumerable<TaggedPicture> GetGraphicElements(IGraphicModel graphic, double scaleX = 1, double scaleY = 1)
        {
            GroupGraphicModel group = GraphicModelExtensions.CastTo<GroupGraphicModel>(graphic);
            return SelectGraphicElements(group.Graphics, scaleX, scaleY);
        }
    }
}
