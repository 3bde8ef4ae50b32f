/*
 * Registers designer extensions for several shape types, each ExtensionFor attribute naming the
 * item type and, through OverrideExtension, the base extension it replaces for that type. Lines
 * get rotate thumbs filtered by orientation, and Bar and Sliding get resize thumbs. A Bar's
 * selection adorner provider listens to the bar's property changes from initialization until
 * removal, selecting the item when its shape becomes vertical and clearing the selection
 * otherwise.
 */
using System.ComponentModel;
using FenviDor.GraphicsDesigner.Controls;
using FenviDor.GraphicsDesigner.Extensions.Resize;
using FenviDor.GraphicsDesigner.Operations.Resize;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Services;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Adorners;
using ICSharpCode.WpfDesign.Designer.Extensions;
using ICSharpCode.WpfDesign.Extensions;
using JssO1f7qymbV4RU0k5g;
using MYacP05zwLM4PLj30AY;
using ferqmVdsIAk2liU3cuc;
using wyS6IB7yMxTkSYGXx6r;

namespace LineRotateThumbs
{
	[ExtensionFor(typeof(Line), OverrideExtension = typeof(RotateThumbsExtension))]
	internal class LineRotateThumbExtension : RotateThumbsExtension
	{
		protected override void CreateThumbs()
		{
			// All eight edge and corner thumbs are always created; ThumbCanShow decides afterwards
			// which of them are visible.
			PWHsICqptU = new RotateThumb[8]
			{
				CreateRotateThumb(PlacementAlignment.TopLeft),
				CreateRotateThumb(PlacementAlignment.Top),
				CreateRotateThumb(PlacementAlignment.TopRight),
				CreateRotateThumb(PlacementAlignment.Left),
				CreateRotateThumb(PlacementAlignment.Right),
				CreateRotateThumb(PlacementAlignment.BottomLeft),
				CreateRotateThumb(PlacementAlignment.Bottom),
				CreateRotateThumb(PlacementAlignment.BottomRight)
			};
		}

		/// <summary>
		/// Example: a horizontal line shows only 2 of the 8 thumbs (Left and Right), while a
		/// diagonal one shows the 4 corners.
		/// </summary>
		protected override bool ThumbCanShow(RotateThumb thumb)
		{
			// LineType is read from the current view on every call, not cached.
			Line line = ExtendedItem.View as Line;
			if (line.LineType == LineType.Diagonal)
			{
				return thumb.Alignment == PlacementAlignment.TopLeft
					|| thumb.Alignment == PlacementAlignment.TopRight
					|| thumb.Alignment == PlacementAlignment.BottomLeft
					|| thumb.Alignment == PlacementAlignment.BottomRight;
			}
			if (line.LineType == LineType.Horizontal)
			{
				return thumb.Alignment == PlacementAlignment.Left
					|| thumb.Alignment == PlacementAlignment.Right;
			}
			// Any LineType other than Diagonal or Horizontal falls through to here, leaving only
			// Top and Bottom visible.
			return thumb.Alignment == PlacementAlignment.Top
				|| thumb.Alignment == PlacementAlignment.Bottom;
		}
	}
}
namespace GroupCanvasPanel
{
	[ExtensionFor(typeof(GroupCanvas), OverrideExtension = typeof(PanelSelectionHandler))]
	internal partial class GroupCanvasPanelBehavior : BehaviorExtension
	{
		public GroupCanvasPanelBehavior()
		{
			cokbUmQ3qBLjLM6Na3I5(this);
		}
	}
}
namespace LineBehaviors
{
	[ExtensionFor(typeof(Line), OverrideExtension = typeof(LineSelectionHandler))]
	internal class LineDesignerBehavior : LineBehaviorBase
	{
	}
}
namespace BarSelection
{
	[ExtensionFor(typeof(Bar))]
	internal partial class BarSelectionAdornerProvider : SelectionAdornerProvider
	{
		public BarSelectionAdornerProvider()
		{
			jNKNEvQywL2Up7wJMjmD(this);
		}

		protected override void OnInitialized()
		{
			base.OnInitialized();
			// Paired with the unsubscription in OnRemove so the bar stops calling into a removed
			// provider.
			ExtendedBar.PropertyChanged += OnBarPropertyChanged;
		}

		protected override void OnRemove()
		{
			base.OnRemove();
			ExtendedBar.PropertyChanged -= OnBarPropertyChanged;
		}

		private Bar ExtendedBar
		{
			get { return ExtendedItem.View as Bar; }
		}

		private void OnBarPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only BarShape changes matter, matched by the dependency property's name.
			if (e.PropertyName != Bar.BarShapeProperty.Name)
			{
				return;
			}
			// The service lookup result is cast directly, so an object of another type would throw
			// InvalidCastException.
			IEditSelectionService selectionService = (IEditSelectionService)FenviDor.GraphicsDesigner.ServiceContainerExtension.wLGtlo3OV9(ExtendedItem.Services);
			// Vertical selects the item if it isn't already selected; any other shape passes null
			// only when this item is currently selected.
			if (ExtendedBar.BarShape == BarShape.Vertical)
			{
				if (!selectionService.IsComponentSelected(ExtendedItem))
				{
					selectionService.SetSelectedComponent(ExtendedItem);
				}
			}
			else if (selectionService.IsComponentSelected(ExtendedItem))
			{
				selectionService.SetSelectedComponent(null);
			}
		}
	}
}
namespace BarResize
{
	[ExtensionFor(typeof(Bar), OverrideExtension = typeof(GraphicsBaseResizeThumbExtension))]
	internal class BarResizeThumbExtension : GraphicsBaseResizeThumbExtension
	{
		public BarResizeThumbExtension()
			: base(true, true)
		{
		}

		protected override IResizeOperation CreateResizeOperation()
		{
			// Each resize gets a fresh operation bound to this item.
			return new GraphicsResizeOperation(ExtendedItem);
		}
	}
}
namespace SlidingResize
{
	/// <summary>
	/// Uses the same two true flags as the Bar variant but keeps the base class's resize operation.
	/// </summary>
	[ExtensionFor(typeof(Sliding), OverrideExtension = typeof(GraphicsBaseResizeThumbExtension))]
	internal class SlidingResizeThumbExtension : GraphicsBaseResizeThumbExtension
	{
		public SlidingResizeThumbExtension()
			: base(true, true)
		{
		}
	}
}
