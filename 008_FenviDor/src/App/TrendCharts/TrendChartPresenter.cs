/*
 * Adapts a trend chart model to the layout build: every request yields one pair of a fixed numeric
 * key and the structure the helper builds from the model, build context and offset.
 */
using System;
using System.Windows;
using App.TrendChart;
using BuildContexts;
using FenviDor.Build.Common;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart;
using LayoutBuild;

namespace App.TrendCharts
{
    internal class TrendChartPresenter : ILayoutBuildItems
    {
        private readonly TrendChartModel _model;

        public TrendChartPresenter(
            [Torvoto.Annotations.NotNullAttribute] TrendChartModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        public System.Collections.Generic.IEnumerable<System.Tuple<uint, StructBase>>
        CollectBuildItems(Vector offset, IBuildContext buildContext)
        {
            // Because this is an iterator, the helper runs only when the sequence is enumerated,
            // and again on every enumeration.
            yield return new System.Tuple<uint, StructBase>(1793u, TrendChartHelper.BuildTrendData(_model, buildContext, offset));
        }
    }
}
