/*
 * Ties the UserRightsBrowser shape to its UserRightsBrowserInfo model and takes its style from the
 * shared binder resources.
 */
using System.Windows;
using FenviDor.Components.Parts.UserRightsBrowserPart;
using FenviDor.GraphicsDesigner.Binders.Components;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Binders.Components
{
    public class UserRightsBrowserViewModel : ViewModelBase<UserRightsBrowser, UserRightsBrowserInfo>
    {
        protected override ComponentResourceKey GetComponentResourceKey()
        {
            // Returns a fixed shared key, so every instance gets the same style.
            return BinderResources.UserRightsBrowserStyleKey;
        }
    }
}
