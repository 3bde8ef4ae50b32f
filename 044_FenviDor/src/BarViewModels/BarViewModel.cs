/*
 * Attaches a Bar view to its BarInfo model: the constructor rejects null arguments, stores both,
 * then applies the bar style from the binder resources and makes the model the view's data
 * context.
 */
using System;
using System.Windows;
using FenviDor.Components.Parts.BarPart;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace BarViewModels
{
    /// <summary>
    /// 柱状图视图模型
    /// </summary>
    internal class BarViewModel
    {
        private readonly Bar _view;
        private readonly BarInfo _model;

        public BarViewModel(Bar view, BarInfo model)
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
            // If the resource found under this key is not a Style, the as cast yields null and the
            // view is left unstyled.
            _view.Style = _view.FindResource(BinderResources.BarStyleKey) as Style;
            _view.DataContext = _model;
        }
    }
}
