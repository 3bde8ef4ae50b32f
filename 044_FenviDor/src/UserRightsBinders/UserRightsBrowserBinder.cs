/*
 * Project binder for user rights browser shapes. It constructs UserRightsBrowserViewModel directly
 * rather than through the IoC container, passing only view and model. The design item and project
 * go unused.
 */
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Binders.Components;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Project;
using FenviDor.Components.Parts.UserRightsBrowserPart;
using ICSharpCode.WpfDesign;

namespace UserRightsBinders
{
	internal class UserRightsBrowserBinder : ProjectViewBinderBase<UserRightsBrowserInfo, UserRightsBrowser>
	{
        protected override object CreateViewModel(DesignItem designItem, UserRightsBrowser view, UserRightsBrowserInfo hmiObject, FsProject project)
        {
            return new UserRightsBrowserViewModel(view, hmiObject);
        }
	}
}
