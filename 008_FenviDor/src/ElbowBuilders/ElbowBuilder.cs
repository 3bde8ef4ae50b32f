/*
 * Wraps an elbow component model so the layout build can collect it as one item tagged with type
 * code 271.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Torvoto.Annotations;
using FenviDor.Build.Common;
using FenviDor.Hmi.Models.Components.Parts.ElbowPart;
using BuildContexts;
using ElbowBuild;
using LayoutBuild;

namespace ElbowBuilders
{
    internal class ElbowBuilder : ILayoutBuildItems
    {
        private readonly object _model;

        public ElbowBuilder([NotNull] ElbowComponentModel model)
        {
            // Null is refused up front because the stored model is cast back and passed to the
            // gallery builder.
            if (model == null)
                throw new ArgumentNullException(nameof(model));
            _model = model;
        }

        public IEnumerable<Tuple<uint, StructBase>> CollectBuildItems(Vector offset, IBuildContext buildContext)
        {
            uint type = 271u;
            // The result pairs the type code with the gallery built from this model, context and
            // offset, evaluated on enumeration.
            yield return new Tuple<uint, StructBase>(type, ElbowGraphBuilder.BuildElbowGallery((ElbowComponentModel) _model, buildContext, offset));
        }
    }
}
