/*
 * Adds a fixed-point thumb to selected shapes and pictures of the listed types and keeps it in
 * step with the shape. The constructor builds a background-ordered adorner panel that holds one
 * thumb, positioned by FixedPointPlacement. Once initialized, the extension listens to the design
 * item's property changes. When the size, canvas position or rotate position changes, it asks the
 * panel to arrange again. Removal detaches that listener.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using FenviDor.GraphicsDesigner.Controls;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Adorners;
using ICSharpCode.WpfDesign.Extensions;

namespace FenviDor.GraphicsDesigner.Extensions
{
    [ExtensionFor(typeof(Arc))]
    [ExtensionFor(typeof(Ellipse))]
    [ExtensionFor(typeof(Polygon))]
    [ExtensionFor(typeof(PolyLine))]
    [ExtensionFor(typeof(Line))]
    [ExtensionFor(typeof(Rectangle))]
    [ExtensionFor(typeof(Sector))]
    [ExtensionFor(typeof(StaticPicture))]
    [ExtensionFor(typeof(SectorRing))]
    class FixedPointAdorner : SelectionAdornerProvider
    {
        #region Fields

        /// <summary>
        /// The single thumb on the adorned shape, kept so HideThumb can reach it after
        /// construction.
        /// </summary>
        private readonly FixedPointThumb thumb;
        /// <summary>
        /// Panel hosting the thumb, kept so property changes can invalidate its arrange.
        /// </summary>
        private readonly AdornerPanel placementPanel;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="T:FixedPointAdorner"/> class.
        /// </summary>
        public FixedPointAdorner()
        {
            thumb = new FixedPointThumb();
            AdornerPanel.SetPlacement(thumb, new FixedPointPlacement());
            AdornerPanel panel = new AdornerPanel();
            // Background order draws this panel beneath adorners of higher order.
            panel.Order = AdornerOrder.Background;
            placementPanel = panel;
            placementPanel.Children.Add(thumb);
            Adorners.Add(placementPanel);
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();
            ExtendedItem.PropertyChanged +=
                new PropertyChangedEventHandler(OnExtendedItemPropertyChanged);
        }

        protected override void OnRemove()
        {
            // A new delegate for the same instance method on this object compares equal to the one
            // added in OnInitialized, so this removes it.
            ExtendedItem.PropertyChanged -=
                new PropertyChangedEventHandler(OnExtendedItemPropertyChanged);
            base.OnRemove();
        }

        void OnExtendedItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == FrameworkElement.WidthProperty.Name ||
                e.PropertyName == FrameworkElement.HeightProperty.Name ||
                e.PropertyName == Canvas.TopProperty.Name ||
                e.PropertyName == ShapeRotate.RotatePositionProperty.Name ||
                e.PropertyName == Canvas.LeftProperty.Name)
            {
                // Invalidating arrange makes the panel run the thumb's placement again on the next
                // layout pass.
                placementPanel.InvalidateArrange();
            }
        }

        public void HideThumb()
        {
            // Hidden stops drawing the thumb but keeps its layout slot, and the panel and listener
            // stay active.
            thumb.Visibility = Visibility.Hidden;
        }

        #endregion
    }
}
