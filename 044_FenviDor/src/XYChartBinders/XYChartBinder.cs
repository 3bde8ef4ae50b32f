/*
 * Attaches an XYChart element to its XYChartInfo object. The constructor rejects null arguments
 * and stores both. It then runs Initialization, which applies the style found under
 * BinderResources.XYChartStyleKey and sets the info object as the element's DataContext.
 */
namespace XYChartBinders
{
    using global::FenviDor.GraphicsDesigner.Binders;
    using global::FenviDor.Components.Parts.XYChartPart;
    using global::FenviDor.GraphicsDesigner.Presentation.Shapes;
    using System;
    using System.Windows;

    /// <summary>
    /// 表示趋势图模块视图模型，提供绑定界面操作所需的上下文。
    /// </summary>
    internal class XYChartBinder
    {
        #region 私有字段

        /// <summary>
        /// 标识模型的字段。
        /// </summary>
        private readonly object model;

        /// <summary>
        /// 标识界面的字段。
        /// </summary>
        private readonly object view;


        #endregion
        /// <summary>
        /// 初始化<see cref="XYChartBinder"/> 类的新实例。
        /// </summary>
        /// <param name="model">模型。</param>
        /// <param name="view">界面。</param>
        public XYChartBinder(XYChart  model, XYChartInfo view)
        {
            // The null checks come before any assignment, so a rejected call sets nothing.
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            if (view == null)
            {
                throw new ArgumentNullException("view");
            }

            // The fields are typed object, so Initialization has to cast model back to
            // FrameworkElement before it can touch Style and DataContext.
            this.model = model;
            this.view = view;

            // This call must follow the two assignments because Initialization reads both fields.
            Initialization();
        }

        /// <summary>
        /// 初始化视图模型内容。
        /// </summary>
        private void Initialization()
        {
            //绑定模块样式
            ((FrameworkElement)model).Style = ((FrameworkElement)model).FindResource(BinderResources.XYChartStyleKey) as System.Windows.Style;

            //绑定识图
            ((FrameworkElement)model).DataContext = view;
        }
    }
}
