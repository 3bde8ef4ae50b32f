/*
 * Ties the designer's selection of a Scale to its scale type. When the extension is initialized it
 * subscribes to PropertyChanged on the Scale's ScaleParameter, and it unsubscribes when removed.
 * Each change of the ScaleType property goes through the edit selection service. A type of Ellipse
 * selects the item if it is not already selected. Any other type clears the selection, but only if
 * this item was selected. Changes to other properties are ignored.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Adorners;
using ICSharpCode.WpfDesign.Designer.Xaml;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Services;
using ICSharpCode.WpfDesign.Extensions;
using System.Windows.Controls;

namespace ScaleAdornerNamespace
{
    [ExtensionFor(typeof (Scale))]
    internal class ScaleAdornerProvider : SelectionAdornerProvider
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnInitialized()
        {
            base.OnInitialized();
            // Subscribes after base initialization; OnRemove must detach the same handler, or the
            // parameter keeps calling into a removed provider.
            this.Scale.ScaleParameter.PropertyChanged +=
                new PropertyChangedEventHandler(this.OnScaleParameterPropertyChanged);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnRemove()
        {
            base.OnRemove();
            this.Scale.ScaleParameter.PropertyChanged -=
                new PropertyChangedEventHandler(this.OnScaleParameterPropertyChanged);
        }

        private Scale Scale
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (this.ExtendedItem.View as Scale); }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnScaleParameterPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only ScaleType changes matter here; ScaleAngleAdornerProvider reacts to the angle
            // properties.
            if (e.PropertyName != ScaleParameter.ScaleTypeProperty.Name)
            {
                return;
            }

            IEditSelectionService editSelectionService =
                (IEditSelectionService) FenviDor.GraphicsDesigner.ServiceContainerExtension.GetEditSelectionService(this.ExtendedItem.Services);
            if (this.Scale.ScaleParameter.ScaleType == ScaleType.Ellipse)
            {
                if (!editSelectionService.IsComponentSelected(this.ExtendedItem))
                {
                    editSelectionService.SetSelectedComponent(this.ExtendedItem);
                }
            }
            else if (editSelectionService.IsComponentSelected(this.ExtendedItem))
            {
                editSelectionService.SetSelectedComponent(null);
            }
        }
    }
}
