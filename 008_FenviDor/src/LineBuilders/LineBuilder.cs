/*
 * Fits a line model into the layout build interface by producing one tagged line structure. The
 * constructor rejects a null model, so later calls can use it without checks.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using BuildContexts;
using Torvoto.Annotations;
using FenviDor.Build.Common;
using FenviDor.Hmi.Models.Components.Graphicses.Line;
using LayoutBuild;
using LineGraphicsBuild;

namespace LineBuilders
{
    internal class LineBuilder : ILayoutBuildItems
    {
        private readonly LineModel _model;

        public LineBuilder([NotNull] LineModel model)
        {
            if (model is null)
                throw new ArgumentNullException(nameof(model));
            _model = model;
        }

        #region ILayoutBuildItems

        public IEnumerable<Tuple<uint, StructBase>> CollectBuildItems(Vector offset, IBuildContext buildContext)
        {
            // This yields exactly one item. Because it is an iterator, the struct is built only
            // when the result is enumerated, and built again on each enumeration.
            yield return new Tuple<uint, StructBase>(0x101,
                LineBuildHelpers.BuildLineStruct(_model, buildContext, offset, null));
        }

        #endregion
    }
}
