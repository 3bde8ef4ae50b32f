/*
 * Hit-tests a group graphic by moving the incoming offset by the group's own position and passing
 * its child graphics, sorted by ascending ZIndex, to
 * TCY7XeITOjHtcTJ1RSF.ProviderFactory.HitTestGraphics with the stored factory. The constructor
 * rejects a null model or factory, so HitTest uses both without checks.
 */
namespace HmiGraphics.Builders
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using FenviDor.Hmi.Models.Components;

    internal class GroupGraphicBuilder : HitTesting.IHitTestProvider
    {
        private readonly GroupGraphicModel model;
        private readonly JR4ZZHIAIwm3u4Cgqg3.DataProviderFactory factory;

        public GroupGraphicBuilder([Torvoto.Annotations.NotNull] GroupGraphicModel model, [Torvoto.Annotations.NotNull] JR4ZZHIAIwm3u4Cgqg3.DataProviderFactory factory)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            if (factory == null)
            {
                throw new ArgumentNullException("factory");
            }
            this.model = model;
            this.factory = factory;
        }

        public IEnumerable<Tuple<uint, eJA32X7M2Xh5A7F7rL8.SerializerBase>> HitTest(Vector offset, Options.BuildContext context)
        {
            GraphicsPositionModel position = model.GraphicsPosition;
            // Offsets add up through nesting: offset (10, 20) with group position (5, 5) gives
            // children the offset (15, 25).
            Vector childOffset = new Vector(offset.X + position.X, offset.Y + position.Y);
            // OrderBy is a stable sort, so children with equal ZIndex keep their order from the
            // model.
            return TCY7XeITOjHtcTJ1RSF.ProviderFactory.HitTestGraphics(model.Graphics.OrderBy(graphic => graphic.ZIndex), childOffset, context, factory);
        }
    }
}
