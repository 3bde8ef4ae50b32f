using System;
using System.Windows;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer.Services;
using FenviDor.GraphicsDesigner.Services;

namespace EditSelectionServices
{
	/// <summary>
	/// Implements <see cref="IEditSelectionService"/>.
	/// </summary>
	class EditSelectionService : IEditSelectionService
	{
		readonly ISelectionService selectionService;

		// Event
		public event EventHandler<EditSelectionChangedEventArgs> SelectionChanged;

		/// <summary>
		/// Gets the currently selected item.
		/// </summary>
		public DesignItem SelectedItem
		{
			get
			{
				return selectedItem;
			}
			private set
			{
				// Capture the old value before assigning, so the change notice can carry both the
				// previous and the new item.
				var oldValue = selectedItem;
				
				selectedItem = value;
				
				// Reference comparison: setting the same item again, or null over null, raises no
				// notice.
				if (oldValue != value)
				{
					OnSelectionChanged(new EditSelectionChangedEventArgs(oldValue, value));
				}
			}
		}
		DesignItem selectedItem;

		/// <summary>
		/// Initializes a new instance of the <see cref="EditSelectionService"/> class.
		/// </summary>
		/// <param name="selectionService">The selectionService to use.</param>
		public EditSelectionService(ISelectionService selectionService)
		{
            
			if (selectionService == null)
				throw new ArgumentNullException("selectionService");
            
			this.selectionService = selectionService;
            
			// The subscription is never removed in this class, so the designer's selection service
			// keeps this instance alive.
			this.selectionService.SelectionChanged += OnSelectionServiceSelectionChanged;
            
		}

		/// <summary>
		/// Featching selectionService.SelectionChanged event.
		/// </summary>
		/// <param name="sender">The event source.</param>
		/// <param name="e"><see cref="DesignItemCollectionEventArgs"/>.</param>
		void OnSelectionServiceSelectionChanged(object sender, DesignItemCollectionEventArgs e)
		{
            
			// Runs on every designer selection change and only ever clears the edit item, never
			// sets one; an item outside the designer selection is dropped here.
			if (SelectedItem != null)
			{
				if (!selectionService.IsComponentSelected(SelectedItem))
				{
					
					SelectedItem = null;
                    
				}
			}
		}

		/// <summary>
		/// Returns a value indication when specified <see cref="DesignItem"/> has been selected.
		/// </summary>
		/// <param name="item">The <see cref="DesignItem"/> to return value indication.</param>
		/// <returns>Value indication when specified <see cref="DesignItem"/> has been selected.</returns>
		public bool IsComponentSelected(DesignItem item)
		{
            
			// Null is never reported as selected, even when nothing is selected.
			if (item == null)
				return false;
            
			return SelectedItem == item;
		}

		/// <summary>
		/// Selecting specified <see cref="DesignItem"/> as currently selected component.
		/// </summary>
		/// <param name="component">The <see cref="DesignItem"/> to select.</param>
		public void SetSelectedComponent(DesignItem component)
		{
            
			// Accepts null to clear the edit item; any item is taken, whether or not the designer
			// selects it.
			SelectedItem = component;
            
		}

		/// <summary>
		/// Trigger SelectionChanged event.
		/// </summary>
		/// <param name="e"><see cref="EditSelectionChangedEventArgs"/>.</param>
		void OnSelectionChanged(EditSelectionChangedEventArgs e)
		{
            
			// Copy to a local so a handler removed between the null check and the call cannot
			// cause a null invocation.
			EventHandler<EditSelectionChangedEventArgs> handler = SelectionChanged;
			
			if (handler != null)
				
				handler(this, e);
            
		}
	}
}
