/*
 * Builds the view model for a CalendarAndTime shape in the designer from the view, its model and
 * the project's GraphLib.
 */
using FenviDor.Components.Parts.HelpToolsPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.WpfDesign;

namespace FenviDor.GraphicsDesigner.Binders.Components
{
    public class CalendarAndTimeBinder : ProjectViewBinderBase<CalendarAndTimeInfo, CalendarAndTime>
    {
        protected override object CreateViewModel(DesignItem designItem, CalendarAndTime view, CalendarAndTimeInfo model, Project.FsProject project)
        {
            // The view model is given the project's GraphLib, not the whole project.
            return new CalendarAndTimeViewModel(view, model, project.GraphLib);
        }
    }
}
