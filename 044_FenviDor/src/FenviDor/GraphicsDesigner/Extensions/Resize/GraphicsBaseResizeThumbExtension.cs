using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using FenviDor.GraphicsDesigner.Operations.Resize;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Adorners;
using ICSharpCode.WpfDesign.Designer.Controls;
using ICSharpCode.WpfDesign.Designer.Extensions;
using ICSharpCode.WpfDesign.Extensions;
using FenviDor.GraphicsDesigner.Controls;
using FenviDor.GraphicsDesigner.Gestures;
using ResizeThumbLayout;
using DesignTimeProperties = FenviDor.GraphicsDesigner.Presentation.Shapes.DesignTimeProperties;


namespace FenviDor.GraphicsDesigner.Extensions.Resize
{
	/// <summary>
	///  图形框大小扩展
	/// </summary>
	[ExtensionFor(typeof (FrameworkElement), OverrideExtension = typeof (ResizeThumbExtension))]
	public class GraphicsBaseResizeThumbExtension : SelectionAdornerProvider
	{
		/// <summary>
		/// 拖拽调整框的宽
		/// </summary>
		public const double ThumbWidth = 8.0;
		/// <summary>
		/// 拖拽调整框的高
		/// </summary>
		public const double ThumbeHeight = 8.0;
		/// <summary>
		/// 支持同步调整
		/// </summary>
		readonly bool _synchronousPosition;

		private readonly bool _commitProperties;
		/// <summary>
		/// 存放调整框的Adorner容器
		/// </summary>
		protected AdornerPanel AdornerPanel;
		/// <summary>
		/// 拖拽的调整框(8个)
		/// </summary>
		protected CustomResizeThumb[] ResizeThumbs;
		/// <summary>
		/// 扩展元素集合
		/// </summary>
		protected readonly DesignItem[] ExtendedItemArray = new DesignItem[1];
		/// <summary>
		/// Placement behavior used to decide which thumbs can resize the element.
		/// </summary>
		protected IPlacementBehavior ResizeBehavior;

		/// <summary>
		/// 调整操作记录
		/// </summary>
		private IResizeOperation _resizeOperation;

		/// <summary>
		/// Constructs a new instance of the <see
		/// cref="GraphicsBaseResizeThumbExtension"/> class.
		/// </summary>
		public GraphicsBaseResizeThumbExtension()
			: this(false)
		{
		}
		/// <summary>
		/// Constructs a new instance with the given synchronization options.
		/// </summary>
		/// <param name="synchronousPosition">Whether shape properties are applied while dragging.</param>
		/// <param name="commitProperties">Whether shape properties are applied at all.</param>
		public GraphicsBaseResizeThumbExtension(bool synchronousPosition, bool commitProperties = true)
		{
			// With the default constructor, synchronization is off and commit is on, so properties
			// are applied once per finished drag.
			_synchronousPosition = synchronousPosition;
			_commitProperties = commitProperties;
			// The panel must exist before OnInitialized, because CreateThumb adds every thumb to
			// it.
			AdornerPanel = new AdornerPanel { Order = AdornerOrder.BehindForeground };
			Adorners.Add(AdornerPanel);
		}

		/// <summary>
		/// Called when the thumb extension was initialized. This method will be called after the
		/// <see cref="Component"/> is assigned to the extension.
		/// </summary>
		protected override void OnInitialized()
		{
			base.OnInitialized();

			// Thumbs are created before the item array is filled. SetCursor here reads only
			// ExtendedItem.View.
			CreateThumbs();
			ExtendedItemArray[0] = ExtendedItem;
			ExtendedItem.PropertyChanged += OnPropertyChanged;

			Services.Selection.PrimarySelectionChanged += Selection_PrimarySelectionChanged;
			// This must follow filling ExtendedItemArray, because the behavior is looked up from
			// that array.
			ResizeBehavior = PlacementOperation.GetPlacementBehavior(ExtendedItemArray);

			// This needs ResizeBehavior. If ResizeBehavior is null, every thumb is hidden.
			UpdateThumbsVisibility();
			// This is called once by hand to set the initial primary flag, because the event fires
			// only on later selection changes.
			Selection_PrimarySelectionChanged(null,null);
			UpdateThumbsIsEnabled();
		}

		/// <summary>
		/// Creates the 8 <see cref="ResizeThumb"/>s around the element.
		/// </summary>
		protected virtual void CreateThumbs()
		{
            ResizeThumbs = new [] {             
                CreateThumb(PlacementAlignment.TopLeft),
                CreateThumb(PlacementAlignment.Top),
                CreateThumb(PlacementAlignment.TopRight),
                CreateThumb(PlacementAlignment.Left),
                CreateThumb(PlacementAlignment.Right),
                CreateThumb(PlacementAlignment.BottomLeft), 
                CreateThumb(PlacementAlignment.Bottom),
                CreateThumb(PlacementAlignment.BottomRight)};

		    // This first pass checks only ThumbCanShow. UpdateThumbsVisibility later also applies
		    // the placement behavior.
		    ShowResizeThumbs();

		    SetCursor();
		}

		/// <summary>
		/// Creates a single <see cref="ResizeThumb"/> and adds it to the <see
		/// cref="AdornerPanel"/>.
		/// </summary>
		/// <param name="alignment"></param>
		/// <returns></returns>
		protected CustomResizeThumb CreateThumb(PlacementAlignment alignment)
		{
			var findresize = new CustomResizeThumb { Alignment = alignment };
			AdornerPanel.SetPlacement(findresize, GetThumbPlacement());
			AdornerPanel.Children.Add(findresize);

			var dragDetection = new DragDetectionListener(findresize);
			dragDetection.Started += Listener_OnStarted;
			dragDetection.Changed += Listener_OnChanged;
			dragDetection.Completed += Listener_OnCompleted;

			return findresize;
		}

        private void SetCursor()
        {
            // Each thumb's base angle is 0 for the sides, 45 and 135 for the corners and 90 for
            // top/bottom, and the element's rotation is added to it. For example, at a rotation of
            // -30 the Top thumb gets 60, which is SizeNWSE.
            var angle = ShapeRotate.GetAngle(ExtendedItem.View);

            foreach (var thumb in ResizeThumbs)
            {
                if (thumb.Alignment == PlacementAlignment.TopLeft)
                {
                    SetThumbCursor(thumb, angle + 45);
                }
                else if (thumb.Alignment == PlacementAlignment.BottomRight)
                {
                    SetThumbCursor(thumb, angle + 45);
                }
                else if (thumb.Alignment == PlacementAlignment.Top)
                {
                    SetThumbCursor(thumb, angle + 90);
                }
                else if (thumb.Alignment == PlacementAlignment.Bottom)
                {
                    SetThumbCursor(thumb, angle + 90);
                }
                else if (thumb.Alignment == PlacementAlignment.TopRight)
                {
                    SetThumbCursor(thumb, angle + 135);
                }
                else if (thumb.Alignment == PlacementAlignment.BottomLeft)
                {
                    SetThumbCursor(thumb, angle + 135);
                }
                else if (thumb.Alignment == PlacementAlignment.Left)
                {
                    SetThumbCursor(thumb, angle);
                }
                else if (thumb.Alignment == PlacementAlignment.Right)
                {
                    SetThumbCursor(thumb, angle);
                }
            }
        }

	    private void SetThumbCursor(CustomResizeThumb thumb, double angle)
	    {
            // Bring negative angles into 0..360 first, because C# % keeps the sign of the
            // dividend, so -30 % 180 would stay -30.
            while (angle < 0)
            {
                angle = angle + 360;
            }

	        // Opposite thumbs resize along the same axis, so only the angle modulo 180 matters.
	        // For example, 200 becomes 20, which gives SizeWE.
	        angle = angle %180;
            
            // Bands: below 22.5 is SizeWE, below 62.5 is SizeNWSE, below 112.5 is SizeNS, below
            // 157.5 is SizeNESW, and the rest wraps back to SizeWE.
            if (angle < 22.5)
            {
                thumb.Cursor = Cursors.SizeWE;
            }
            else if (angle < 62.5)
            {
                thumb.Cursor = Cursors.SizeNWSE;
            }
            else if (angle < 112.5)
            {
                thumb.Cursor = Cursors.SizeNS;
            }
            else if (angle < 157.5)
            {
                thumb.Cursor = Cursors.SizeNESW;
            }
            else
            {
                thumb.Cursor = Cursors.SizeWE;
            }
	    }
        

		private void Listener_OnStarted(DragDetectionListener obj)
		{
			// 自定义属性关闭编辑处理
			foreach (var extension in ExtendedItem.Extensions)
			{
				var inPlaceEditor = extension as InPlaceEditorExtension;
				if (inPlaceEditor != null)
				{
					inPlaceEditor.AbortEdit();
				}
			}

			ExtablishSizes();

			ServiceContainerExtension.GetSerializationService(Context.Services).Start();

			// The operation is created once and reused for every later drag. Start is called again
			// at the beginning of each drag.
			if (_resizeOperation == null)
				_resizeOperation = CreateResizeOperation();

			var resize = obj.Target as CustomResizeThumb;

			var graphicsBase = ExtendedItem.View as GraphicsBase;
			if (graphicsBase != null)
			{
				graphicsBase.DrawingMode = DrawingMode.Resize;
			}

			_resizeOperation.Start(resize.Alignment);
		}

		private void Listener_OnChanged(DragDetectionListener obj)
		{
			var currentZoomRatio = Zoom.ZoomSettingInfo.Instance.CurrentZoom;
			// Screen pixels are converted to design units before resizing. At zoom 2, a 10 px drag
			// becomes 5 units.
			var delta = new Vector(obj.Delta.X / currentZoomRatio, obj.Delta.Y / currentZoomRatio);
			// Overrides receive the delta after zoom scaling, so they work in design units.
			ProcessingDragVector(ref delta, obj);
			_resizeOperation.Resize(delta);

			if (_commitProperties && _synchronousPosition)
				DesignItemExtension.ApplyShapeProperties(ExtendedItem);
		}

		private void Listener_OnCompleted(DragDetectionListener obj)
		{
			var graphicsBase = ExtendedItem.View as GraphicsBase;
			if (graphicsBase != null)
			{
				// This runs for both completed and cancelled drags, so the Resize mode set at drag
				// start never stays on.
				graphicsBase.DrawingMode = DrawingMode.Normal;
			}

			ServiceContainerExtension.GetSerializationService(Context.Services).Stop();

			if (_resizeOperation != null)
			{
				if (!obj.IsCanceled)
				{
					// In non-synchronous mode, shape properties are applied once here, before
					// Commit. In synchronous mode they were already applied on every Changed
					// event.
					if (_commitProperties && !_synchronousPosition)
						DesignItemExtension.ApplyShapeProperties(ExtendedItem);

					_resizeOperation.Commit();
				}
				else
					_resizeOperation.Abort();

				// The size display is hidden only when a drag has created an operation. It is
				// shown again at the start of every drag.
				HidesSize();
			}
		}

		/// <summary>
		/// Provides orthogonal resizing by overriding this.
		/// </summary>
		/// <param name="vector"></param>
		/// <param name="drag"></param>
		protected virtual void ProcessingDragVector(ref Vector vector, DragDetectionListener drag)
		{

		}

		/// <summary>
		/// Creates the resize operation that is executed when the user drags one of the <see
		/// cref="ResizeThumb"/>s. The standard resizing operation is <see cref="ResizeOperation"/>.
		/// </summary>
		/// <returns></returns>
		protected virtual IResizeOperation CreateResizeOperation()
		{
			return new ResizeOperation(ExtendedItem);
		}

		/// <summary>
		/// This method listens for DesignItem property changes of the associated <see
		/// cref="Component"/>. The position and visibility of the thumbs are updated; a change of
		/// the lock state updates whether the thumbs are enabled, a change of the rotation angle
		/// updates their cursors.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected virtual void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Any property change re-arranges and re-filters the thumbs. Only lock and angle
			// changes do extra work.
			UpdateThumbsPosition();
			UpdateThumbsVisibility();

			if (e.PropertyName == DesignTimeProperties.IsLockedProperty.Name)
			{
				UpdateThumbsIsEnabled();
			}
			else if (e.PropertyName == ShapeRotate.AngleProperty.Name)
			{
			    SetCursor();
			}
		}

		/// <summary>
		/// Updates the thumbs' position.
		/// </summary>
		public void UpdateThumbsPosition()
		{
			AdornerPanel.InvalidateArrange();
		}

		/// <summary>
		/// Updates the <see cref="ResizeThumb.IsEnabled"/>-property of the thumbs from the <see
		/// cref="DesignTimeProperties.IsLocked"/> property.
		/// </summary>
		private void UpdateThumbsIsEnabled()
		{
			var isLocked = ExtendedItem.IsLocked(false);
			foreach (CustomResizeThumb thumb in ResizeThumbs)
				thumb.IsEnabled = !isLocked;
		}

		/// <summary>
		/// Shows the thumbs that the placement behavior allows to resize with, unless the element
		/// carries a <see cref="DesignerAdorners.ResizeAdornerProvider"/>.
		/// </summary>
		private void UpdateThumbsVisibility()
		{
			// When a ResizeAdornerProvider is attached, visibility is left exactly as it was.
			if (ExtendedItem.Extensions.OfType<DesignerAdorners.ResizeAdornerProvider>().Count() != 0)
				return;

			foreach (var thumb in ResizeThumbs)
			{
				var canShow = ResizeBehavior != null && ThumbCanShow(thumb) &&
				              ResizeBehavior.CanPlace(ExtendedItemArray, PlacementType.Resize, thumb.Alignment);
				// Hidden keeps each thumb's layout slot, unlike Collapsed.
				thumb.Visibility = canShow ? Visibility.Visible : Visibility.Hidden;
			}
		}

		/// <summary>
		/// This method is called when this extension is removed from the <see
		/// cref="DefaultExtension.ExtendedItem"/>.
		/// </summary>
		protected override void OnRemove()
		{
			// The handler is detached here, so a removed extension no longer reacts to item
			// changes.
			base.ExtendedItem.PropertyChanged -= OnPropertyChanged;
			Services.Selection.PrimarySelectionChanged -= Selection_PrimarySelectionChanged;
			base.OnRemove();
		}


	    private void Selection_PrimarySelectionChanged(object sender, EventArgs e)
		{
			bool isPrimarySelection = Services.Selection.PrimarySelection == ExtendedItem;
			// Every child of AdornerPanel is cast to CustomResizeThumb, so the panel must hold
			// nothing else or the cast throws.
			foreach (var thumb in AdornerPanel.Children)
			{
				((CustomResizeThumb)thumb).IsPrimarySelection = isPrimarySelection;
			}
		}

		#region resize State
		/// <summary>
		/// Shows the size display of the element.
		/// </summary>
		private void ExtablishSizes()
		{
			var sizeDisplay = ExtendedItem.Extensions.OfType<CustomSizeDisplayExtension>().FirstOrDefault();
			if (sizeDisplay == null)
				return;

			SetSizeDisplayVisible(sizeDisplay);
		}

		/// <summary>
		/// Hides the size.
		/// </summary>
		private void HidesSize()
		{
			var sizeDisplay = ExtendedItem.Extensions.OfType<CustomSizeDisplayExtension>().FirstOrDefault();
			sizeDisplay?.HideWidthAndHeightDisplay();
		}

		#endregion

		/// <summary>
		/// Sets the visibility of the width and height display.
		/// </summary>
		/// <param name="sizeDisplay">The size display.</param>
		protected virtual void SetSizeDisplayVisible(CustomSizeDisplayExtension sizeDisplay)
		{
			sizeDisplay.ShowWidthAndHeightDisplay();
		}

		/// <summary>
		/// Returns the placement used to arrange the thumbs around the element.
		/// </summary>
		/// <returns></returns>
		protected virtual AdornerPlacement GetThumbPlacement()
		{
			return new ResizeThumbArranger();
		}

		#region Show/hide thumbs
		/// <summary>
		/// Hides all <see cref="ResizeThumbs"/>.
		/// </summary>
		public void HideResizeThumbs()
		{
			var thumbs = ResizeThumbs;
			int index = 0;
			for (; ; )
			{
				if (index >= thumbs.Length)
				{
					break;
				}
				thumbs[index].Visibility = Visibility.Hidden;
				index++;
			}
		}

		/// <summary>
		/// Shows all <see cref="ResizeThumbs"/>.
		/// </summary>
		public void ShowResizeThumbs()
		{
			var thumbs = ResizeThumbs;
			var index = 0;
			for (; ; )
			{
				if (index >= thumbs.Length)
				{
					break;
				}
				var item = thumbs[index];
				item.Visibility = ThumbCanShow(item) ? Visibility.Visible : Visibility.Hidden;
				index++;
			}
		}

		/// <summary>
		/// Determines if the thumb may be show.
		/// </summary>
		/// <param name="thumb">The thumb.</param>
		/// <returns>
		/// Returns <c>true</c> if the thumb should be shown.
		/// </returns>
		protected virtual bool ThumbCanShow(ResizeThumb thumb)
		{
			return true;
		}
		#endregion
	}
}
