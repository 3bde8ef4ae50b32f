/*
 * Creates the view model for a UserRightsBrowser shape within a project by constructing
 * UserRightsBrowserViewModel directly. The aliases at the top pin the shape and view model to
 * their exact types.
 */
using FenviDor.Components.Parts.UserRightsBrowserPart;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Binders.Components;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Project;
using ICSharpCode.WpfDesign;
using UserRightsBrowserShape = FenviDor.GraphicsDesigner.Presentation.Shapes.UserRightsBrowser;
using UserRightsBrowserViewModel = FenviDor.GraphicsDesigner.Binders.Components.UserRightsBrowserViewModel;

namespace UserRightsBrowserBinders
{
    internal class UserRightsBrowserBinder : ProjectViewBinderBase<UserRightsBrowserInfo, UserRightsBrowserShape>
    {
        protected override object CreateViewModel(DesignItem designItem, UserRightsBrowserShape view, UserRightsBrowserInfo model, FsProject project)
        {
            // Only the view and model are passed; designItem and project are not used here, unlike
            // binders that pull project services through the IoC container.
            return new UserRightsBrowserViewModel(view, model);
        }
    }
}
