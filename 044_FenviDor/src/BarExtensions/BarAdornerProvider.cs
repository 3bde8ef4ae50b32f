/*
 * Keeps the designer's selection in step with a Bar's shape. The provider subscribes to the Bar
 * view's PropertyChanged when it is initialized and unsubscribes when it is removed. On each
 * BarShape change it selects the item when the shape is OuterRectangle and deselects it otherwise.
 */
using System.Windows.Controls;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Services;
using ICSharpCode.WpfDesign.Adorners;
using ICSharpCode.WpfDesign.Designer.Extensions;
using ICSharpCode.WpfDesign.Extensions;
using System.ComponentModel;

namespace BarExtensions
{
    [ExtensionFor(typeof(FenviDor.GraphicsDesigner.Presentation.Shapes.Bar))]
    class BarAdornerProvider : SelectionAdornerProvider
    {
        protected override void OnInitialized()
        {
            base.OnInitialized();
            (this.BarControl as FenviDor.GraphicsDesigner.Presentation.Shapes.Bar).PropertyChanged += barControl_PropertyChanged;
        }

        protected override void OnRemove()
        {
            base.OnRemove();
            (this.BarControl as FenviDor.GraphicsDesigner.Presentation.Shapes.Bar).PropertyChanged -= this.barControl_PropertyChanged;
        }
        /// <summary>
        /// Reads the extended item's view through an 'as' cast, so it gives null when the view is
        /// not a Bar.
        /// </summary>
        private FenviDor.GraphicsDesigner.Presentation.Shapes.Bar BarControl => (this.ExtendedItem.View as FenviDor.GraphicsDesigner.Presentation.Shapes.Bar);

        private void barControl_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Changes to any property other than BarShape leave the selection as it is.
            if (e.PropertyName != FenviDor.GraphicsDesigner.Presentation.Shapes.Bar.BarShapeProperty.Name)
            {
                return;
            }
            IEditSelectionService selection = this.ExtendedItem.Services.Selection();
            if (BarControl.BarShape != FenviDor.GraphicsDesigner.Presentation.Shapes.BarShape.OuterRectangle)
            {
                if (selection.IsComponentSelected(this.ExtendedItem))
                {
                    // Passing null to SetSelectedComponent clears the selection, so other selected
                    // items are dropped as well.
                    selection.SetSelectedComponent(null);
                }
                return;
            }
            // The check avoids re-selecting an item that is already selected.
            if (!selection.IsComponentSelected(this.ExtendedItem))
            {
                selection.SetSelectedComponent(this.ExtendedItem);
            }
        }
    }
}
