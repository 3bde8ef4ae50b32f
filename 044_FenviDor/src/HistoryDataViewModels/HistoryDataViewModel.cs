/*
 * Styles a history-data control from a BinderResources key and sets its info object as the data
 * context, once, during construction.
 */
using System;
using System.Windows;
using FenviDor.Components.Parts.HistoryDataPart;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Presentation.Shapes;



namespace HistoryDataViewModels
{
    /// <summary>
    /// 历史数据库组态件ViewModel
    /// </summary>
    class HistoryDataViewModel
    {
        private readonly HistoryData view;
        private readonly HistoryDataInfo model;
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="view">组态件视图类</param>
        /// <param name="model">展示类</param>
        public HistoryDataViewModel(HistoryData view, HistoryDataInfo model)
        {
            // A null control is reported first, so it is the one named when both are null.
            if(view == null)
            {
                throw new ArgumentNullException("view");
            }
            else if(model == null)
            {
                throw new ArgumentNullException("model");
            }

            this.view = view;
            this.model = model;
            this.InitializeData();
        }

        /// <summary>
        ///数据初始化
        /// </summary>
       private void InitializeData()
        {
            // If the key is missing, FindResource throws and the data context below is never set;
            // a resource that is not a Style leaves Style null.
            this.view.Style = this.view.FindResource(BinderResources.HistoryDataStyleKey) as Style;
            this.view.DataContext = this.model;
        }
    }
}
