using System;

using ICSharpCode.WpfDesign;

namespace FenviDor.GraphicsDesigner.Services
{
    /// <summary>
    /// Tracks the single item being edited, separately from the designer's multi-item selection.
    /// The edited item is dropped once the underlying selection no longer contains it.
    /// </summary>
    internal class EditSelectionAdapter : IEditSelectionService
    {
        private readonly ISelectionService selectionService;
        private DesignItem selectedDesignItem;

        public event EventHandler<EditSelectionChangedEventArgs> SelectionChanged;

        public DesignItem SelectedItem
        {
            get
            {
                return selectedDesignItem;
            }

            private set
            {
                // Assigning the current item again raises no event.
                if (selectedDesignItem != value)
                {
                    var oldSelection = selectedDesignItem;
                    // The field is updated before raising the event, so handlers that read
                    // SelectedItem see the new value.
                    selectedDesignItem = value;

                    OnSelectionChanged(new EditSelectionChangedEventArgs(oldSelection, value));
                }                
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EditSelectionAdapter"/> class.
        /// </summary>
        /// <param name="selectionService">The selection service.</param>
        /// <exception cref="System.ArgumentNullException">selectionService</exception>
        public EditSelectionAdapter(ISelectionService selectionService)
        {
            if (selectionService == null)
            {
                throw new System.ArgumentNullException("selectionService");
            }

            this.selectionService = selectionService;
            this.selectionService.SelectionChanged += new EventHandler<DesignItemCollectionEventArgs>(_selectionService_SelectionChanged);
        }

        /// <summary>
        /// Handles the SelectionChanged event of the _selectionService control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DesignItemCollectionEventArgs"/> instance containing the event data.</param>
        private void _selectionService_SelectionChanged(object sender, DesignItemCollectionEventArgs e)
        {
            if (SelectedItem == null)
            {
                return;
            }

            // This only clears the edited item; it never picks a new one from the selection.
            if (!selectionService.IsComponentSelected(SelectedItem))
            {
                SelectedItem = null;
            }
        }

        /// <summary>
        /// Determines whether the specified component is selected.
        /// </summary>
        /// <param name="component">The component.</param>
        /// <returns>
        ///     <c>true</c> if the specified component is selected; otherwise, <c>false</c>.
        /// </returns>
        public bool IsComponentSelected(DesignItem component)
        {
            // Null is never reported as selected, even when no item is being edited.
            if (component == null)
            {
                return false;
            }

            return SelectedItem == component;
        }

        /// <summary>
        /// Sets the selected component.
        /// </summary>
        /// <param name="component">The component.</param>
        public void SetSelectedComponent(DesignItem component)
        {
            // Passing null clears the edited item and raises SelectionChanged only if an item was
            // set.
            SelectedItem = component;
        }

        /// <summary>
        /// Fires the <seealso cref="SelectionChanged"/> event.
        /// </summary>
        /// <param name="eventArgs">The <see cref="EditSelectionChangedEventArgs"/> instance containing the event data.</param>
        private void OnSelectionChanged(EditSelectionChangedEventArgs eventArgs)
        {
            // Copying the handler to a local keeps an unsubscribe between the null check and the
            // call from causing a null invocation.
            var handler = SelectionChanged;
            if (handler != null)
            {
                handler(this, eventArgs);
            }
        }
    }
}
