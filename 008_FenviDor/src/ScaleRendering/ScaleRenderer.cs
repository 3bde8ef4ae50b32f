/*
 * Gives a scale model the same hit-test provider role. The stored non-null model, the offset and
 * the build context feed one call, and its result, cast to SerializerBase, is yielded with the tag
 * 266.
 */
namespace ScaleRendering
{
    using FenviDor.Hmi.Models.Components.Graphicses.Scale;
    using eJA32X7M2Xh5A7F7rL8;
    using HitTesting;
    using Options;
    using System;
    using System.Collections.Generic;
    using System.Windows;

    internal class ScaleRenderer : IHitTestProvider
    {
        private readonly Object model;

        public ScaleRenderer([Torvoto.Annotations.NotNull] ScaleModel model)
        {
            if (null == model)
            {
                throw new ArgumentNullException("model");
            }

            this.model = model;
        }

        public IEnumerable<Tuple<UInt32, SerializerBase>> HitTest(Vector offset, BuildContext buildContext)
        {
            // This runs lazily: nothing is computed until the one-item sequence is enumerated, and
            // it is computed again on each enumeration.
            yield return new Tuple<uint, SerializerBase>(
                266,
                (SerializerBase)dEcGhFCL2YYVOD5Gg7l.pw8xijC6VhDXGgWL9uL.sK0cWVvUMH(this.model, buildContext, offset));
        }
    }
}
