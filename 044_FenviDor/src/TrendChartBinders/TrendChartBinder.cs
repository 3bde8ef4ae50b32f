/*
 * Binds a TrendChart shape to its TrendChartInfo model by overriding CreateViewModel of the
 * generic project binder base.
 */
using FenviDor.Components.Parts.TrendChartPart;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Project;
using ICSharpCode.WpfDesign;
using TrendChartViewModels;
using TrendChartViewModel = TrendChartViewModels.TrendChartViewModel;

namespace TrendChartBinders
{
    /// <summary>
    /// 数据绑定器
    /// </summary>
    internal class TrendChartBinder : ProjectViewBinderBase<TrendChartInfo, TrendChart>
    {
        protected override object CreateViewModel(DesignItem designItem, TrendChart view, TrendChartInfo model, FsProject project)
        {
            // The new view model styles the view and sets its data context in its constructor,
            // before this returns.
            return new TrendChartViewModel(view, model);
        }
    }
}
