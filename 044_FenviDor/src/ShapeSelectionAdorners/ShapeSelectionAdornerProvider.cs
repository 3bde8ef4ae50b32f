/*
 * Adds a fixed-point thumb to the selection adorners of the listed shape and picture types. The
 * thumb sits in a background-ordered adorner panel, and a GroupItemArranger positions it. While
 * the provider is attached, property changes on the selected item that affect rotation, size or
 * canvas position make the panel re-arrange, so the thumb follows the item. HideThumb hides the
 * thumb on request.
 */
namespace ShapeSelectionAdorners
{
	#region Using Directives
	using System.ComponentModel;
	using System.Windows;
	using System.Windows.Controls;

	using FenviDor.GraphicsDesigner.Controls;
	using FenviDor.GraphicsDesigner.Presentation.Media;
	using FenviDor.GraphicsDesigner.Presentation.Shapes;

	using GroupArrangeAdorners;

	using ICSharpCode.WpfDesign.Adorners;
	using ICSharpCode.WpfDesign.Extensions;
	#endregion

	[ExtensionFor(typeof(PolyLine))]
	[ExtensionFor(typeof(Ellipse))]
	[ExtensionFor(typeof(SectorRing))]
	[ExtensionFor(typeof(Line))]
	[ExtensionFor(typeof(Rectangle))]
	[ExtensionFor(typeof(Polygon))]
	[ExtensionFor(typeof(StaticPicture))]
	[ExtensionFor(typeof(Sector))]
	[ExtensionFor(typeof(Arc))]
	internal class ShapeSelectionAdornerProvider : SelectionAdornerProvider
	{
	  private readonly AdornerPanel adornerPanel;
	  private readonly FixedPointThumb fixedPointThumb;

	  public ShapeSelectionAdornerProvider()
	  {
	    fixedPointThumb = new FixedPointThumb();
	    // The thumb gets its placement before joining the panel, and the panel applies that
	    // placement when it arranges its children.
	    AdornerPanel.SetPlacement(this.fixedPointThumb, new GroupItemArranger());
	    var panel = new AdornerPanel();
	    panel.Order = AdornerOrder.Background;
	    this.adornerPanel = panel;
	    this.adornerPanel.Children.Add(this.fixedPointThumb);
	    this.Adorners.Add(this.adornerPanel);
	  }

	  protected override void OnInitialized()
	  {
	    base.OnInitialized();
	    this.ExtendedItem.PropertyChanged += new PropertyChangedEventHandler(this.PropertyChanged);
	  }

	  protected override void OnRemove()
	  {
	    // Undoes the subscription from OnInitialized. A new delegate for the same method and
	    // target compares equal to the one added, so the handler is removed.
	    this.ExtendedItem.PropertyChanged -= new PropertyChangedEventHandler(this.PropertyChanged);
	    base.OnRemove();
	  }

	  private void PropertyChanged(object sender, PropertyChangedEventArgs e)
	  {
	    if (e.PropertyName == ShapeRotate.RotatePositionProperty.Name ||
	        (e.PropertyName == FrameworkElement.WidthProperty.Name ||
	         e.PropertyName == FrameworkElement.HeightProperty.Name) ||
	        (e.PropertyName == Canvas.LeftProperty.Name || e.PropertyName == Canvas.TopProperty.Name))
	    {
	      this.adornerPanel.InvalidateArrange();
	    }
	  }

	  public void HideThumb()
	  {
	    // Hidden keeps the thumb in layout, unlike Collapsed. No member of this class makes it
	    // visible again.
	    this.fixedPointThumb.Visibility = Visibility.Hidden;
	  }
	}
}
