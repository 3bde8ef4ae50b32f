/*
 * Wraps a Meter view and its MeterInfo model, gives the view the meter style from the binder
 * resources, and makes the model its data context so the style's bindings read meter data.
 */
using FenviDor.Components.Parts.MeterPart;
using System;
using System.Windows;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Binders;

namespace MeterViewModels
{
    class MeterViewModel
    {
        private readonly MeterInfo _model;
        private readonly Meter _view;
        /// <summary>
        /// 仪表工程视图模型构造函数
        /// </summary>
        /// <param name="view">绑定在设计器上的视图</param>
        /// <param name="model">绑定数据模型Model</param>
        public MeterViewModel(Meter view, MeterInfo model)
        {
            if (view == null)
                throw new ArgumentNullException("view");
            if (model == null)
                throw new ArgumentNullException("model");

            _view = view;
            _model = model;
            // FindResource throws if the key is not found, and a resource that is not a Style
            // makes the cast yield null.
            this._view.Style = this._view.FindResource(BinderResources.MeterKey) as System.Windows.Style;
            this._view.DataContext = model;
        }
    }
}
