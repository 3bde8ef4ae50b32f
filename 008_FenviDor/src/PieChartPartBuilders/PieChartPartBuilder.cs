/*
 * Wraps a pie chart model so the layout build can collect it as one item, whose structure comes
 * from GraphTextFactory.ToPieChartGroup applied to the model, the build context and the given
 * offset, tagged with a constant key.
 */
using System;
using System.Collections.Generic;
using BuildContexts;
using Torvoto.Annotations;
using FenviDor.Build.Common;
using FenviDor.Hmi.Models.Components.Parts.PieChartPart;
using LayoutBuild;
using PieChartBuild;

namespace PieChartPartBuilders
{
    internal class PieChartPartBuilder : ILayoutBuildItems
    {
        private readonly PieChartModel model;

        #region Constructors: Public

        public PieChartPartBuilder([NotNull] PieChartModel model)
        {
            // A null model is refused at construction, so CollectBuildItems can rely on a model
            // being present.
            if (model == null) throw new ArgumentNullException("model");

            this.model = model;
        }

        #endregion

        #region Public: Methods

        public IEnumerable<Tuple<uint, StructBase>> CollectBuildItems(System.Windows.Vector offset, [NotNull] IBuildContext buildContext)
        {
            // The yield defers ToPieChartGroup until enumeration, so nothing is built if the
            // caller never iterates.
            yield return new Tuple<uint, StructBase>(
                3842u,
                GraphTextFactory.ToPieChartGroup(model, buildContext, offset));
        }

        #endregion
    }
}
