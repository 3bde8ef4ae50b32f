/*
 * Holds one line model and on request yields a single record, paired with a fixed type code, that
 * the line factory builds from that model.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using Torvoto.Annotations;
using FenviDor.Hmi.Models.Components.Graphicses.Line;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using BTGfIQZYZp2uFCIDv7B;
using iHXbPQ1UWtUfeYq465;
using UsHWK0nqZIieoLJIBKw;
using zojtBBHaPhd3UP72mMc;

namespace LineSwitchGraphs
{
    internal class LineSwitchGraphGenerator : GraphGeneratorBase
    {
        private readonly LineModel _model;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public LineSwitchGraphGenerator([NotNull] LineModel model)
        {
            // Checking here lets generation use the model later without a null check.
            if (model == null) throw new ArgumentNullException("model");

            this._model = model;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<Tuple<uint, RecordBase>> GenerateGraphParams(Vector offset, double zoomRate, double realUnit, GraphStateModel extendedColor, ServiceHost buildContext)
        {
            // Exactly one pair is yielded per enumeration; zoomRate and realUnit are not passed
            // on, so only the model, build context, offset and state colour reach the factory.
            yield return Tuple.Create(
                257u,
                (RecordBase)LineGraphFactory.CreateLineGenerator(_model, buildContext, offset, extendedColor));
        }
    }
}
