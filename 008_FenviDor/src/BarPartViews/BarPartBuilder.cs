/*
 * Adapts a bar model to the layout build: the constructor rejects null and keeps the model, and
 * CollectBuildItems later turns it into exactly one struct keyed 1025 via BarComponentMapper,
 * using the offset and build context it is handed.
 */
using System;
using Torvoto.Annotations;
using System.Windows;
using FenviDor.Build.Common;
using BuildContexts;
using LayoutBuild;
using System.Collections.Generic;
using BarComponentMapping;

namespace BarPartViews
{
    internal class BarPartBuilder :
        ILayoutBuildItems
    {
        private readonly object _model;

        public BarPartBuilder([NotNull] FenviDor.Hmi.Models.Components.Parts.BarPart.BarModel model)
        {
            if (model == null)
                throw new ArgumentNullException(nameof(model));
            else
                _model = model;
        }

        public
            IEnumerable<Tuple<uint, StructBase>>
            CollectBuildItems(Vector offset, IBuildContext buildContext)
        {
            // This is an iterator body, so mapping runs only when the result is enumerated and
            // repeats on each enumeration; the cast cannot fail because the constructor only
            // accepts this type.
            yield return new Tuple<uint, StructBase>(1025u,
                                                         BarComponentMapper.ToBarStruct((FenviDor.Hmi.Models.Components.Parts.BarPart.BarModel)_model,
                                                                                                    buildContext,
                                                                                                    offset));
        }
    }
}
