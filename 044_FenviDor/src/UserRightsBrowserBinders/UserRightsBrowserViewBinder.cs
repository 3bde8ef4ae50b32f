/*
 * Supplies the view model for UserRightsBrowser shapes. It builds UserRightsBrowserViewModel
 * directly from the view and model, without the design item or project.
 */
using System.Windows;

using ICSharpCode.WpfDesign;

using FenviDor.Components.Parts.UserRightsBrowserPart;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Binders.Components;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Project;

namespace UserRightsBrowserBinders
{
    class UserRightsBrowserViewBinder : ProjectViewBinderBase<UserRightsBrowserInfo, UserRightsBrowser>
    {
        protected override object CreateViewModel(DesignItem designItem, UserRightsBrowser view, UserRightsBrowserInfo model, FsProject project)
        {
            // No IoC container or project services are used here.
            return new UserRightsBrowserViewModel(view,model);
        }
    }
}
