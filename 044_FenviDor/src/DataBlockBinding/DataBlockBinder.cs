/*
 * Pairs a data-block control with its info object in a new view model each time the binder is
 * asked for one.
 */
using ICSharpCode.WpfDesign;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Components.Parts.DataBlockPart;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Project;
using DataBlockViewModels;
using DataBlockViewModel = DataBlockViewModels.DataBlockViewModel;



namespace DataBlockBinding
{
    /// <summary>
    /// 数据采样块 View Model
    /// </summary>
    internal class DataBlockBinder : ProjectViewBinderBase<DataBlockInfo, DataBlock>
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public DataBlockBinder()
        {
        }

        /// <summary>
        /// Only the control and info object are passed on; a null in either throws
        /// ArgumentNullException, and designItem and fsProject are not used.
        /// </summary>
        protected override object CreateViewModel(DesignItem designItem, DataBlock view, DataBlockInfo model, FsProject fsProject)
        {
            return new DataBlockViewModel(view, model);
        }
    }
}
