/*
 * Mirrors an item's design-time hidden flag onto its component's Visibility. A handler is attached
 * to the item's property changes on initialization and detached on removal, and whenever the
 * changed property is the hidden flag it sets Visibility from the flag's current value.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer.Extensions;
using ICSharpCode.WpfDesign.Extensions;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace DesignTimeVisibility
{
    [ExtensionFor(typeof(UIElement))]
    class HiddenVisibilityExtension : BehaviorExtension
    {
        protected override void OnInitialized()
        {
            base.OnInitialized();
            this.ExtendedItem.PropertyChanged += this.OnExtendedItemPropertyChanged;
        }

        protected override void OnRemove()
        {
            base.OnRemove();
            this.ExtendedItem.PropertyChanged -= this.OnExtendedItemPropertyChanged;
        }

        private void OnExtendedItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != DesignTimeProperties.IsHiddenProperty.Name)
            {
                return;
            }

            UIElement element = this.ExtendedItem.Component as UIElement;
            if (null == element)
            {
                return;
            }

            // Hidden keeps the element's layout slot, so siblings do not shift when it is hidden.
            element.Visibility = this.ExtendedItem.IsHidden() ? Visibility.Hidden : Visibility.Visible;
        }
    }
}
