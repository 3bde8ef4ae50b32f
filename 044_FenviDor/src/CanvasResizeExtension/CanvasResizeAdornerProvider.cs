using System;
using System.Windows.Input;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Adorners;
using ICSharpCode.WpfDesign.Designer.Controls;
using ICSharpCode.WpfDesign.Extensions;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Controls;
using FenviDor.GraphicsDesigner.Operations.Resize;
using System.Windows;
using System.Windows.Controls;
using MultipleSelectionAdorners;
using ResizeOperations;

namespace CanvasResizeExtension
{
    /// <summary>
    /// Defines container for multiple selection resize adorner.
    /// </summary>
	[ExtensionFor(typeof(Canvas))]
	internal class CanvasResizeAdornerProvider : PermanentAdornerProvider
    {
        /// <summary>
        /// Defines placement container.
        /// </summary>
		readonly AdornerPanel placementPanel;

        /// <summary>
        /// Defines resize thumbs collection.
        /// </summary>
		readonly CustomResizeThumb[] thumbs;

        /// <summary>
        /// Defines resize operation container.
        /// </summary>
		IResizeOperation operation;

        /// <summary>
        /// Creates new instance of object.
        /// </summary>
		public CanvasResizeAdornerProvider()
		{
			placementPanel = new AdornerPanel();
			placementPanel.Order = AdornerOrder.Foreground;
			Adorners.Add(placementPanel);
			
			// One thumb per corner and edge; each cursor matches the axis that handle resizes.
			thumbs = new [] { 
                CreateThumb(PlacementAlignment.TopLeft, Cursors.SizeNWSE),
			    CreateThumb(PlacementAlignment.Top, Cursors.SizeNS),
			    CreateThumb(PlacementAlignment.TopRight, Cursors.SizeNESW),
			    CreateThumb(PlacementAlignment.Left, Cursors.SizeWE),
			    CreateThumb(PlacementAlignment.Right, Cursors.SizeWE),
			    CreateThumb(PlacementAlignment.BottomLeft, Cursors.SizeNESW),
			    CreateThumb(PlacementAlignment.Bottom, Cursors.SizeNS),
			    CreateThumb(PlacementAlignment.BottomRight, Cursors.SizeNWSE) };
		}

        /// <summary>
        /// Gets thumb for the specified alignment.
        /// </summary>
        /// <param name="alignment">The alignment.</param>
        /// <param name="cursor">The cusror.</param>
        /// <returns></returns>
		CustomResizeThumb CreateThumb(PlacementAlignment alignment, Cursor cursor)
		{ 
            var thumb = new CustomResizeThumb();
			thumb.Cursor = cursor;
			thumb.Alignment = alignment;
            thumb.ResizeType = ResizeType.MultipleSelection;
            // Every thumb shares the multiple selection placement, which positions it by its
            // Alignment around the selected elements.
            AdornerPanel.SetPlacement(thumb, new MultipleSelectionAdornerPlacement());
			placementPanel.Children.Add(thumb);
			var drag = new DragListener(thumb);
			drag.Started += OnDragStarted;
			drag.Changed += OnDragChanged;
			drag.Completed += OnDragCompleted;
			return thumb;
		}

        /// <summary>
        /// Is called when the adorner provider is initialized.
        /// </summary>
        protected override void OnInitialized()
		{
			base.OnInitialized(); 

			Context.Services.Selection.SelectionChanged += OnSelectionChanged;
			// Applies the rule once for the selection present when the provider starts, before any
			// change event arrives.
			UpdateThumbsVisibility();
		}

        /// <summary>
        /// Is called before the AdornerProvider is removed from the adorner.
        /// </summary> 
		protected override void OnRemove()
		{
			base.OnRemove();
			// Unsubscribing here matches the subscription in OnInitialized, so a removed provider
			// no longer updates its thumbs.
			Context.Services.Selection.SelectionChanged -= OnSelectionChanged;
		}

        /// <summary>
        /// Is called when selection has changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The designer item selection changed event args.</param>
		void OnSelectionChanged(object sender, DesignItemCollectionEventArgs e)
		{
			UpdateThumbsVisibility();
		}

        /// <summary>
        /// Updates thumbs visibility.
        /// </summary> 
		void UpdateThumbsVisibility()
		{
			// Thumbs appear only when more than one unlocked element is selected; a single
			// selection is left to the single-item adorners.
			if (ServiceContainerExtension.GetCoreService(Context.Services).HasMultipleUnlocked())
			{
			    // Arrange is invalidated before showing so the thumbs are placed around the
			    // current multiple selection rather than the previous one.
			    placementPanel.InvalidateArrange();
			    ShowThumbs();
			}
			else
			{
			    HideThumbs();
			}
		}

        /// <summary>
        /// Makes thumbs invisible.
        /// </summary> 
		void HideThumbs()
		{
			foreach (var thumb in thumbs)
			{
				// Hidden rather than Collapsed keeps the thumbs in layout, so placement stays
				// current while they are invisible.
				thumb.Visibility = Visibility.Hidden;
			}
		}

        /// <summary>
        /// Makes thumbs visible.
        /// </summary> 
		void ShowThumbs()
		{
			foreach (var thumb in thumbs)
			{
				thumb.Visibility = Visibility.Visible; 
			}
		}

        /// <summary>
        /// Event which is raised as soon a drag operation is in progress.
        /// </summary>
        /// <param name="obj">The drag listener.</param>
		void OnDragStarted(DragListener obj)
		{
			// Only ResizeThumb targets carry an Alignment; any other target cannot be mapped to a
			// resize direction.
			var thumb = obj.Target as ResizeThumb;
			if (thumb == null)
			    throw new ArgumentException("thumb"); 
			// A thumb may be pressed again while an operation is still open; the existing
			// operation is reused so the items captured at its start stay the ones being resized.
			if (operation == null)
			{
				operation = CreateResizeOperation();
			}
			operation.Start(thumb.Alignment);
		}

        /// <summary>
        /// Event which is raised on every mouse move where a drag procedure is active.
        /// </summary>
        /// <param name="obj">The drag listener.</param>
		void OnDragChanged(DragListener obj)
		{
			if (operation != null)
			{
			    // Delta is passed on each move, so the operation receives the offset since the
			    // drag began, not per-move increments.
			    operation.Resize(obj.Delta);
			}
		}

        /// <summary>
        /// Event which is raised as soon a drag procedure is completed.
        /// </summary>
        /// <param name="obj">The drag listener.</param>
		void OnDragCompleted(DragListener obj)
		{
			if (operation != null)
			{
				if (obj.IsCanceled)
				{
				    operation.Abort();
				}
				else
				{
				    operation.Commit();
				} 
				// Cleared after either outcome so the next drag starts a new operation over the
				// unlocked items selected at that time.
				operation = null;
			}
		}

        /// <summary>
        /// Creates resize operation for the unlocked selected items.
        /// </summary>
        /// <returns></returns>
        IResizeOperation CreateResizeOperation()
        {
            // Items are captured once, when the drag starts; selection changes during the drag do
            // not alter which elements this operation resizes.
            var unlockedItems = ServiceContainerExtension.GetRootService(Context.Services).GetUnlockedItems();
            return new MultiResizeOperation(unlockedItems, Context);
        }

        /// <summary>
        /// Updates adorners positions.
        /// </summary>
        public void InvalidateLayout()
        {
            placementPanel.InvalidateArrange();
        }
    }
}
