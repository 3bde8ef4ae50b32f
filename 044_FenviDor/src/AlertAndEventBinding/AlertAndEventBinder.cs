/*
 * Pairs an alert-and-event control with its info object in a new view model.
 */
using ICSharpCode.WpfDesign;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Components.Parts.AlertAndEventPart;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Project;
using AlertAndEventViewModels;
using AlertAndEventViewModel = AlertAndEventViewModels.AlertAndEventViewModel;



namespace AlertAndEventBinding
{
    internal class AlertAndEventBinder : ProjectViewBinderBase<AlertAndEventInfo, AlertAndEvent>
    {
        public AlertAndEventBinder()
        {
        }

        /// <summary>
        /// Only the control and info object are passed on; designItem and fsProject are not used,
        /// and a null control or info object throws ArgumentNullException from the constructor.
        /// </summary>
        protected override object CreateViewModel(DesignItem designItem, AlertAndEvent view, AlertAndEventInfo model, FsProject fsProject)
        {
            return new AlertAndEventViewModel(view, model);
        }
    }
}
