/*
 * Wraps a sector ring model as a hit-test provider whose HitTest yields a single entry, code 262
 * paired with a request that SectorRingFactory builds from the model, build context and offset.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Torvoto.Annotations;
using FenviDor.Hmi.Models.Components.Graphicses.SectorRing;
using HitTesting;

namespace SectorRingGraphics
{
    internal class SectorRingBuilder : IHitTestProvider
    {
        private readonly SectorRingModel _model;

        //-------------------------------------------------------------
        public SectorRingBuilder([NotNull] SectorRingModel model)
        {
            // The guard keeps the stored model non-null for every later HitTest call.
            if (model == null) throw new ArgumentNullException("model");
            _model = model;
        }

        //-------------------------------------------------------------
        public IEnumerable<Tuple<uint, SerializerBase>> HitTest(Vector offset, Options.BuildContext buildContext)
        {
            // Being an iterator, the factory runs only when the sequence is enumerated, and again
            // on each enumeration.
            yield return new Tuple<uint, SerializerBase>(262u, SectorRingFactory.CreateSectorRingRequest(_model, buildContext, offset, null));
        }
    }
}
