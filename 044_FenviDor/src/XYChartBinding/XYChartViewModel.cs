/*
 * Styles an XY chart control from a BinderResources key and makes its info object the data
 * context, all during construction.
 */
using System;
using System.Windows;
using FenviDor.Components.Parts.XYChartPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

using FenviDor.GraphicsDesigner.Binders;



namespace XYChartBinding
{
    /// <summary>
    /// 画图结构XYChart组态件的ViewModel
    /// </summary>
    class XYChartViewModel
    {
        /// <summary>
        /// 画图结构XYChart模型类
        /// </summary>
        readonly XYChart model;

        /// <summary>
        /// 画图结构XYChart展示类
        /// </summary>
        readonly XYChartInfo view;

        /// <summary>
        /// 初始化
        /// </summary>
        public XYChartViewModel(XYChart view, XYChartInfo model)
        {

            // The control is checked first, so it is the one named when both arguments are null.
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }
            else if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            // The field names cross here: model holds the XYChart control and view holds the
            // XYChartInfo, so InitializeData styles model and binds it to view.
            this.model = view;
            this.view = model;
            this.InitializeData();
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitializeData()
        {
            this.model.Style = this.model.FindResource(BinderResources.XYChartStyleKey) as Style;
            this.model.DataContext = this.view;
            
        }
    }
}
