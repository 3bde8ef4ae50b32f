/*
 * Creates an XYChartViewModel for each XYChart shape that the base binder hands over, pairing the
 * view with its XYChartInfo model.
 */
using System.Windows;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Binders.Components;
using FenviDor.Project;
using ICSharpCode.WpfDesign;
using FenviDor.Components.Parts.XYChartPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace XYChartBinding
{
    class XYChartProjectViewBinder : ProjectViewBinderBase<XYChartInfo, XYChart>
    {
        /// <summary>
        /// Only the view and model are passed on.
        /// </summary>
        protected override object CreateViewModel(DesignItem designItem, XYChart view, XYChartInfo model, FsProject relatedProject)
        {
            return new XYChartViewModel(view, model);
        }
    }
}
