/*
 * Wraps a switch model as a hit-test provider whose HitTest yields one entry, code 513 paired with
 * a request built by SwitchFactory from the model, the build context and the offset.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Torvoto.Annotations;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using HitTesting;

namespace SwitchGraphics
{
    internal class SwitchBuilder : IHitTestProvider
    {
        private readonly SwitchModel _model;

        //--------------------------------------------------------------------
        public SwitchBuilder([NotNull] SwitchModel model)
        {
            // Rejecting null here means HitTest never passes a null model to the factory.
            if (model == null) throw new ArgumentNullException("model");

            _model = model;
        }

        //--------------------------------------------------------------------
        public IEnumerable<Tuple<uint, SerializerBase>> HitTest(Vector offset, Options.BuildContext buildContext)
        {
            // The request is created lazily, once per enumeration of the returned sequence.
            yield return new Tuple<uint, SerializerBase>(513u, SwitchFactory.CreateSwitchRequest(_model, buildContext, offset));
        }
    }
}
