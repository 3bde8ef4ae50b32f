/*
 * Wraps a meter model so a layout build can collect one build item from it: the mapped meter
 * structure placed at a given offset.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Torvoto.Annotations;
using FenviDor.Hmi.Models.Components.Parts.MeterPart;
using FenviDor.Build.Common;
using BuildContexts;
using LayoutBuild;

namespace App.Meters
{
    internal class MeterPartBuilder : ILayoutBuildItems
    {
        public MeterPartBuilder([NotNull] MeterModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");

            _model = model;
        }

        public IEnumerable<Tuple<uint, StructBase>> CollectBuildItems(Vector offset, IBuildContext buildContext)
        {
            // Runs lazily on enumeration and pairs the mapped structure with the fixed key 1026.
            yield return new Tuple<uint, StructBase>(1026u, MeterBuild.MeterMapping.ToTCmpMeter(_model, buildContext, offset));
        }

        private readonly object _model;
    }
}
