/*
 * Applies a style found under BinderResources.BarStyleKey to a Bar view, then makes the BarInfo
 * model its data context. Both arguments must be non-null before either is touched.
 */
using System;
using FenviDor.Components.Parts.BarPart;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using System.Windows;

namespace BarBinding
{
    /// <summary>
    /// 图表图元盘绑定逻辑集合.
    /// </summary>
    internal class BarBinder
    {
        /// <summary>
        /// 将Bar图元绑定到数据源.
        /// </summary>
        public BarBinder(Bar view, BarInfo model)
        {
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }

            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            // The as-cast gives null, and clears the style, when the found resource is not a
            // Style.
            view.Style = view.FindResource(BinderResources.BarStyleKey) as Style;
            view.DataContext = model;
        }
    }
}
