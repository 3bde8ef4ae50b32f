/*
 * Creates a TrendChartViewModel for each TrendChart shape that the base binder hands over, pairing
 * the view with its TrendChartInfo model.
 */
using System.Windows;
using TrendChartViewModels;
using TrendChartViewModel = TrendChartViewModels.TrendChartViewModel;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Binders.Components;
using FenviDor.Project;
using ICSharpCode.WpfDesign;
using FenviDor.Components.Parts.TrendChartPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace TrendChartBinding
{
    class TrendChartProjectViewBinder : ProjectViewBinderBase<TrendChartInfo, TrendChart>
    {
        /// <summary>
        /// The design item and related project go unused, and the view model binds itself in its
        /// constructor.
        /// </summary>
        protected override object CreateViewModel(DesignItem designItem, TrendChart view, TrendChartInfo model, FsProject relatedProject)
        {
            return new TrendChartViewModel(view, model);
        }
    }
}
