/*
 * Attaches a Meter view to its MeterInfo model: the constructor rejects null arguments, stores
 * both, then gives the view the meter style from the binder resources and the model as data
 * context.
 */
using System;
using System.Windows;
using FenviDor.Components.Parts.MeterPart;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace MeterViewModels
{
    /// <summary>
    /// 仪表视图模型
    /// </summary>
    internal class MeterViewModel
    {
        private readonly Meter _view;
        private readonly MeterInfo _model;

        public MeterViewModel(Meter view, MeterInfo model)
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
            // A resource under this key that is not a Style casts to null, leaving the view
            // unstyled.
            _view.Style = _view.FindResource(BinderResources.MeterKey) as Style;
            _view.DataContext = _model;
        }
    }
}
