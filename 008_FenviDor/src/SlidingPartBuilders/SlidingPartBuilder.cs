/*
 * Turns a sliding model into one layout build item: a slide built from the stored model, the build
 * context and the offset, paired with the key 1028U.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using Torvoto.Annotations;
using FenviDor.Build.Common;

using FenviDor.Hmi.Models.Components.Parts.SlidingPart;
using BuildContexts;
using SlidingComponentBuild;

#pragma warning disable 1591

namespace SlidingPartBuilders
{
    internal class SlidingPartBuilder:LayoutBuild.ILayoutBuildItems
    {
        private readonly SlidingModel model;

        public SlidingPartBuilder([NotNull] SlidingModel model)
        {
            if(model is null)
            {
                throw new ArgumentNullException(nameof(model));
            }
            this.model = model;
        }

        public IEnumerable<Tuple<uint, StructBase>> CollectBuildItems(Vector offset, BuildContexts.IBuildContext buildContext)
        {
            // Because this is an iterator, nothing is built until the sequence is enumerated, and
            // BuildSlide runs again on each enumeration.
            yield return new Tuple<uint, StructBase>(1028U, SlidingComponentExtensions.BuildSlide(model, buildContext, offset));
        }
    }
}
