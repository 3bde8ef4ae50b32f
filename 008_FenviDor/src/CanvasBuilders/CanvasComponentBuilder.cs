/*
 * Adapts a canvas component model to the layout build: enumerating CollectBuildItems yields one
 * item, the key 272 paired with the struct CanvasStructBuilder.BuildCanvas makes from the model,
 * context and offset.
 */
using LayoutBuild;
using System;
using System.Collections.Generic;
using System.Windows;
using Torvoto.Annotations;
using FenviDor.Hmi.Models.Components.Parts.CanvasComponentPart;
using BuildContexts;
using CanvasBuild;
using FenviDor.Build.Common;

namespace CanvasBuilders
{
    class CanvasComponentBuilder: ILayoutBuildItems
    {
        /// <summary>
        /// Only the constructor sets this, always to a non-null CanvasComponentModel, so the cast
        /// in CollectBuildItems cannot fail.
        /// </summary>
        private readonly object component;

        public CanvasComponentBuilder([NotNull] CanvasComponentModel model)
        {
            component = model ?? throw new ArgumentNullException(nameof(model));
        }
        
        public IEnumerable<Tuple<uint, StructBase>> CollectBuildItems(Vector offset, IBuildContext buildContext)
        {
            yield return Tuple.Create<uint, StructBase>(272, CanvasStructBuilder.BuildCanvas(
                (CanvasComponentModel) component,
                buildContext,
                offset));
        }
    }
}
