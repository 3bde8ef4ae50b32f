/*
 * Styles a TrendChart view and binds its data to the TrendChartInfo model at construction, and
 * nothing changes afterwards.
 */
using System;
using System.Windows;
using FenviDor.Components.Parts.TrendChartPart;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace TrendChartViewModels
{
    internal class TrendChartViewModel
    {
        private readonly TrendChart _view;
        private readonly TrendChartInfo _model;

        public TrendChartViewModel(TrendChart view, TrendChartInfo model)
        {
            // Both checks run before any field is set, so a null argument leaves the view unbound.
            if (view == null) throw new ArgumentNullException("view");
            if (model == null) throw new ArgumentNullException("model");

            _view = view;
            _model = model;
            Bind();
        }

        private void Bind()
        {
            _view.Style = _view.FindResource(BinderResources.TrendChartStyleKey) as Style;
            // The raw model, not this object, becomes the DataContext.
            _view.DataContext = _model;
        }
    }
}
