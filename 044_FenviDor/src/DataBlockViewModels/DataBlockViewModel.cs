/*
 * Applies a style from a BinderResources key to a data-block control and sets its info object as
 * the data context, with all of the work done once in the constructor.
 */
using System;
using System.Windows;
using FenviDor.Components.Parts.DataBlockPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

using FenviDor.GraphicsDesigner.Binders;



namespace DataBlockViewModels
{
    /// <summary>
    /// 数据采样块组态件ViewModel
    /// </summary>
    internal class DataBlockViewModel
    {
        private readonly DataBlock view;
        private readonly DataBlockInfo model;
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="view">组态件视图类</param>
        /// <param name="model">展示类</param>
        public DataBlockViewModel(DataBlock view, DataBlockInfo model)
        {
            // The control is tested first, so it is the one named when both are null.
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
        /// 数据初始化
        /// </summary>
        private void InitializeData()
        {
            // FindResource throws if the key is not found, and a resource that is not a Style
            // becomes null through the as cast.
            this.view.Style = this.view.FindResource(BinderResources.DataBlockStyleKey) as Style;
            this.view.DataContext = this.model;
            
        }
    }
}
