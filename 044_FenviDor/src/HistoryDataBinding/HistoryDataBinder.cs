/*
 * Pairs a history-data control with its info object in a new view model.
 */
using ICSharpCode.WpfDesign;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Components.Parts.HistoryDataPart;
using FenviDor.GraphicsDesigner.Binders;

using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Project;
using HistoryDataViewModels;
using HistoryDataViewModel = HistoryDataViewModels.HistoryDataViewModel;



namespace HistoryDataBinding
{
    internal class HistoryDataBinder : ProjectViewBinderBase<HistoryDataInfo, HistoryData>
    {
        public HistoryDataBinder()
        {
        }

        /// <summary>
        /// Only the control and info object reach the view model; designItem and fsProject are
        /// ignored, and a null argument throws there.
        /// </summary>
        protected override object CreateViewModel(DesignItem designItem, HistoryData view, HistoryDataInfo model, FsProject fsProject)
        {
            return new HistoryDataViewModel(view, model);
        }
    }
}
