/*
 * Turns a single selector model into one layout build item: a menu created from the stored model,
 * the build context and the offset, paired with the key 518U.
 */
using BuildContexts;

using System;
using System.Collections.Generic;
using System.Windows;

using Torvoto.Annotations;
using FenviDor.Build.Common;

using FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart;
using SingleSelectorBuild;

#pragma warning disable 1591

namespace SelectorPartBuilders
{
    internal class SingleSelectorPartBuilder:LayoutBuild.ILayoutBuildItems
    {
        private readonly SingleSelectorModel model;
        
        public SingleSelectorPartBuilder([NotNull] SingleSelectorModel model)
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
            // each enumeration calls CreateMenu again.
            yield return new Tuple<uint, StructBase>(518U, SingleSelectorBuilder.CreateMenu(model, buildContext, offset));
        }
    }
}
