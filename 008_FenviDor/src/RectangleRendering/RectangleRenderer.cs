/*
 * Adapts a rectangle model to the hit-test provider interface: the constructor keeps a non-null
 * model, and each enumeration of HitTest yields one serializer built from that model, the offset
 * and the build context.
 */
namespace RectangleRendering
{
    using FenviDor.Hmi.Models.Components.Graphicses.Rectangle;
    using eJA32X7M2Xh5A7F7rL8;
    using HitTesting;
    using Options;
    using System;
    using System.Collections.Generic;
    using System.Windows;

    internal class RectangleRenderer : IHitTestProvider
    {
        private readonly Object model;

        public RectangleRenderer([Torvoto.Annotations.NotNull] RectangleModel model)
        {
            // Rejecting null here means HitTest always passes a real model to the call.
            if (null == model)
            {
                throw new ArgumentNullException("model");
            }

            this.model = model;
        }

        public IEnumerable<Tuple<UInt32, SerializerBase>> HitTest(Vector offset, BuildContext buildContext)
        {
            yield return new Tuple<uint, SerializerBase>(
                258,
                (SerializerBase)ODXBndCtfvx1obOlc69.Mrv5gGC5jqBqw5ote1G.GsXcqbrxwy(this.model, buildContext, offset, null));
        }
    }
}
