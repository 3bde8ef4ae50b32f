/*
 * Attaches a TrendChart view to its TrendChartInfo model: the constructor rejects null arguments,
 * stores both, then applies the trend chart style from the binder resources and sets the model as
 * data context.
 */
using System;
using System.Windows;
using FenviDor.Components.Parts.TrendChartPart;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace TrendChartViewModels
{
    /// <summary>
    /// 趋势图视图模型
    /// </summary>
    internal class TrendChartViewModel
    {
        private readonly TrendChart _view;
        private readonly TrendChartInfo _model;

        public TrendChartViewModel(TrendChart view, TrendChartInfo model)
        {
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _view = view;
            _model = model;
            Attach();
        }

        /// <summary>
        /// 设置样式和数据上下文
        /// </summary>
        private void Attach()
        {
            _view.Style = _view.FindResource(BinderResources.TrendChartStyleKey) as Style;
            // Bindings on the view that have no source of their own then resolve against the
            // TrendChartInfo model.
            _view.DataContext = _model;
        }
    }
}
