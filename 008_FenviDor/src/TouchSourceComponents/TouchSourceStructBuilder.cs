/*
 * Wraps a touch source model so the layout build can collect it as a single keyed record, which
 * the touch source builder creates from the caller's offset and context.
 */
using Torvoto.Annotations;
using FenviDor.Build.Common;
using FenviDor.Hmi.Models.Components.Parts.TouchSourcePart;
using System;
using System.Collections.Generic;
using System.Windows;
using BuildContexts;
using LayoutBuild;
using TouchSourceBuilders;

namespace TouchSourceComponents
{
    class TouchSourceStructBuilder:ILayoutBuildItems
    {
        private readonly object tableTouchButton;

        public TouchSourceStructBuilder([NotNull] TouchSourceModel model)
        {
            // Checking at construction makes a null model fail here rather than during a later
            // enumeration.
            if (ReferenceEquals(model, null)) throw new ArgumentNullException(nameof(model));
            tableTouchButton = model;

        }

        /// <summary>
        /// Because this is an iterator, the builder runs only when the result is enumerated, and
        /// again on every enumeration.
        /// </summary>
        public IEnumerable<Tuple<uint, StructBase>> CollectBuildItems(Vector offset, IBuildContext buildContext)
        {
            // Yields exactly one record placed at the given offset.
            yield return new Tuple<uint, StructBase>(2305, TouchSourceBuilder.BuildTouchSource(tableTouchButton, buildContext, offset));
        }
    }
}
