/*
 * Connects the alert-and-event component to the designer's binding by specializing the project
 * binder to AlertAndEventInfo and AlertAndEvent. Its only hook builds an AlertAndEventViewModel
 * from the view and model.
 */
using System.Windows;
using FenviDor.Project;
using Microsoft.Win32;
using FenviDor.Components;
using FenviDor.Components.Parts.AlertAndEventPart;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using AlertAndEventViewModels;
using AlertAndEventViewModel = AlertAndEventViewModels.AlertAndEventViewModel;
using ICSharpCode.WpfDesign;

namespace AlertAndEventBinders
{
    internal class AlertAndEventBinder :
        ProjectViewBinderBase<AlertAndEventInfo, AlertAndEvent>
    {
        /// <summary>
        /// Only the view and model reach the view model. The design item and project are not used
        /// here.
        /// </summary>
        protected override object CreateViewModel(DesignItem designItem, AlertAndEvent view, AlertAndEventInfo model, FsProject project)
        {
            return new AlertAndEventViewModel(view, model);
        }
    }
}
