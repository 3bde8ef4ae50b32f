/*
 * Adds a fixed-point thumb, placed by RotateHandleLayout2 on a background adorner panel, to the
 * selection of each listed shape type. After initialization the adorner listens to the extended
 * item's property changes and re-arranges the panel when size, canvas position or rotate position
 * change, so the thumb follows the shape; OnRemove detaches that handler.
 */
using System.Windows.Controls;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Adorners;
using ICSharpCode.WpfDesign.Extensions;
using FenviDor.GraphicsDesigner.Controls;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using RotateHandleLayout;

namespace ShapeAdorners
{
    [ExtensionFor(typeof(SectorRing))]
    [ExtensionFor(typeof(Sector))]
    [ExtensionFor(typeof(Ellipse))]
    [ExtensionFor(typeof(Arc))]
    [ExtensionFor(typeof(Polygon))]
    [ExtensionFor(typeof(PolyLine))]
    [ExtensionFor(typeof(Line))]
    [ExtensionFor(typeof(Rectangle))]
    [ExtensionFor(typeof(StaticPicture))]

    class FixedPointSelectionAdorner : SelectionAdornerProvider
    {
        private readonly FixedPointThumb _fixedPoint;
        private readonly AdornerPanel _adornerPanel;
        public FixedPointSelectionAdorner()
        {
            _fixedPoint = new FixedPointThumb();
            // Background order places this panel in the background adorner layer.
            _adornerPanel = new AdornerPanel
            {
                Order = AdornerOrder.Background
            };
            AdornerPanel.SetPlacement(_fixedPoint,  new RotateHandleLayout2());
            _adornerPanel.Children.Add(_fixedPoint);
            Adorners.Add(_adornerPanel);
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();
            // Paired with the unsubscribe in OnRemove, so a removed adorner stops re-arranging.
            ExtendedItem.PropertyChanged += RotatePointPropertyChanged;
        }

        protected override void OnRemove()
        {
            base.OnRemove();
            ExtendedItem.PropertyChanged -= RotatePointPropertyChanged;
        }

        private void RotatePointPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Matching is by property name only, so any changed property named Width, Height,
            // Left, Top or the rotate position's name triggers it.
            if (e.PropertyName == Canvas.WidthProperty.Name
               || e.PropertyName == Canvas.HeightProperty.Name
               || e.PropertyName == Canvas.LeftProperty.Name
               || e.PropertyName == Canvas.TopProperty.Name
               || e.PropertyName  ==ShapeRotate.RotatePositionProperty.Name)
            {
                _adornerPanel.InvalidateArrange();
            }

        }
        public void Hide()
        {
            // Hidden keeps the thumb in the panel, with its arranged space.
            _fixedPoint.Visibility = System.Windows.Visibility.Hidden;
        }
    }
}
