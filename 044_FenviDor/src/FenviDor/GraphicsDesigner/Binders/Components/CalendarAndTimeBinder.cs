/*
 * Supplies the graphics designer's view model for a CalendarAndTimeInfo model shown through a
 * CalendarAndTime view.
 */
using FenviDor.Components.Parts.HelpToolsPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Project;
using ICSharpCode.WpfDesign;

namespace FenviDor.GraphicsDesigner.Binders.Components
{
    /// <summary>
    /// 日期和时间帮助工具
    /// </summary>
    public class CalendarAndTimeBinder : ProjectViewBinderBase<CalendarAndTimeInfo, CalendarAndTime>
    {
        protected override object CreateViewModel(DesignItem designItem, CalendarAndTime view, CalendarAndTimeInfo model, FsProject project)
        {
            // Of the project, only its GraphLib reaches the view model, alongside the view and the
            // model.
            return new CalendarAndTimeViewModel(view, model, project.GraphLib);
        }
    }
}
