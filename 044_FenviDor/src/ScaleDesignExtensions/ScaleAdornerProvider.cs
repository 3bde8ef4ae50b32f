/*
 * Keeps the designer's edit selection in step with a Scale's ScaleType. When ScaleType becomes
 * Arc, the item is made the edit-selected component. When ScaleType changes to any other value,
 * the item's edit selection is cleared, but only if the item holds it. The provider listens to
 * ScaleParameter.PropertyChanged from OnInitialized until OnRemove.
 */
#region 0
using System.ComponentModel;
using ICSharpCode.WpfDesign.Adorners;
using ICSharpCode.WpfDesign.Extensions;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Services;
#endregion
namespace ScaleDesignExtensions
{
    [ExtensionFor(typeof(Scale))]
    class ScaleAdornerProvider : SelectionAdornerProvider
    {
        #region exactly first
        protected override void OnInitialized()
        {
            base.OnInitialized();
            Scale.ScaleParameter.PropertyChanged += ScaleParameterPropertyChanged;
        }

        protected override void OnRemove()
        {
            base.OnRemove();
            Scale.ScaleParameter.PropertyChanged -= ScaleParameterPropertyChanged;
        }

        /// <summary>
        /// The view is read again on each access, and a view that is not a Scale gives null.
        /// </summary>
        private Scale Scale
        {
            get { return ExtendedItem.View as Scale; }
        }
        private void ScaleParameterPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only ScaleType changes matter here, and every other property change is ignored.
            if (e.PropertyName == ScaleParameter.ScaleTypeProperty.Name)
            {
                IEditSelectionService editSelectionService = ServiceContainerExtension.GetEditSelectionService(ExtendedItem.Services);
                // The item is selected only if it is not already selected. Clearing passes null
                // and runs only when this item holds the edit selection, so another item's
                // selection is left alone.
                if (ScaleType.Arc == Scale.ScaleParameter.ScaleType)
                {
                    if (!editSelectionService.IsComponentSelected(ExtendedItem))
                    {
                        editSelectionService.SetSelectedComponent(ExtendedItem);
                    }
                }
                else if (editSelectionService.IsComponentSelected(ExtendedItem))
                {
                    editSelectionService.SetSelectedComponent(null);
                }

            }

        }


        #endregion

    }
}
