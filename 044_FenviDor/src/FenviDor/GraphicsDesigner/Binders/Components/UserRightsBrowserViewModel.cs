/*
 * View model that binds the user rights browser shape to its info model. It calls Bind from the
 * constructor, so binding is complete once the object exists. It supplies the browser's style
 * resource key.
 */
using System.Windows;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Components.Parts.UserRightsBrowserPart;

namespace FenviDor.GraphicsDesigner.Binders.Components
{
    /// <summary>
    /// Represents the <see cref="ViewModelBase{TView,TModel}" /> of <see cref="UserRightsBrowser" />
    /// </summary>
    public class UserRightsBrowserViewModel : ViewModelBase<Presentation.Shapes.UserRightsBrowser, UserRightsBrowserInfo>
    {
        public UserRightsBrowserViewModel(Presentation.Shapes.UserRightsBrowser view, UserRightsBrowserInfo model) : base(view, model)
        {
            Bind();
        }

        protected override ComponentResourceKey GetComponentResourceKey()
        {
            // This key selects the style resource for the view.
            return BinderResources.UserRightsBrowserStyleKey;
        }
    }
}
