/*
 * Wraps a move model so a layout build can collect one build item from it: a move command created
 * for a given offset.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Torvoto.Annotations;
using FenviDor.Hmi.Models.Components.Parts.MovePart;
using FenviDor.Build.Common;
using BuildContexts;
using LayoutBuild;


namespace App.Moves
{
    internal class MovePartBuilder : ILayoutBuildItems
    {
        public MovePartBuilder([NotNull] MoveModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");

            _model = model;
        }

        public IEnumerable<Tuple<uint, StructBase>> CollectBuildItems(Vector offset, IBuildContext buildContext)
        {
            // Runs lazily, on each enumeration, and pairs the created command with the fixed key
            // 515.
            yield return new Tuple<uint, StructBase>(515u, MovePartBuilders.MovePartCompiler.CreateMoveCommand(_model, buildContext, offset));
        }

        private readonly object _model;
    }
}
