/*
 * Wraps a G-code editor model as a layout source that yields exactly one build item, built by the
 * editor helper at the given origin with the given context.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using BuildContexts;
using Torvoto.Annotations;
using FenviDor.Build.Common;
using FenviDor.Hmi.Models.Components.Parts.GCodeEditor;
using GCodeEditorBuild;
using LayoutBuild;
// ReSharper disable UnusedMember.Global

namespace App.Parts {
    internal class PartsProvider : ILayoutBuildItems {
        private readonly GCodeEditorModel _model;

        public PartsProvider([NotNull] GCodeEditorModel model) {
            if (model == null) {
                throw new ArgumentNullException(nameof(model));
            }
            _model = model;
        }

        public IEnumerable<Tuple<uint, StructBase>> CollectBuildItems(Vector a, [NotNull] IBuildContext buildContext) {
            // The item is paired with the constant 2564 as its uint part, and since this is an
            // iterator, nothing is built until the sequence is enumerated.
            yield return new Tuple<uint, StructBase>(2564, GCodeEditorBuildHelper.BuildGCodeEditor(_model, buildContext, a));
        }
    }
}
