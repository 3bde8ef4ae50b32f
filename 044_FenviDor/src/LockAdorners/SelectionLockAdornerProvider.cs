/*
 * Shows a 16×16 lock icon on designer elements and group canvases while they are locked. The
 * constructor builds the icon and places it with GroupSelectionArranger. It puts the icon in a
 * foreground adorner panel and registers that panel with the provider. OnInitialized subscribes to
 * the item's property changes and sets the first visibility, and OnRemove unsubscribes. Rotation
 * changes re-arrange the panel so the icon follows the shape. Changes to the lock flag switch the
 * icon between visible and collapsed.
 */
namespace LockAdorners
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Imaging;
    using FenviDor.GraphicsDesigner;
    using FenviDor.GraphicsDesigner.Presentation.Media;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using GroupArrange;
    using ICSharpCode.WpfDesign.Adorners;
    using ICSharpCode.WpfDesign.Extensions;

    [ExtensionFor(typeof(GroupCanvas)), ExtensionFor(typeof(FrameworkElement))]
    internal partial class SelectionLockAdornerProvider : SelectionAdornerProvider
    {
        // Methods
        public SelectionLockAdornerProvider()
        {
            InitializeProvider(this);

            Image image = new Image();
            image.Width = 16.0;
            image.Height = 16.0;
            lockImage = image;

            BitmapImage dataSource = new BitmapImage();
            dataSource.BeginInit();
            dataSource.UriSource = new Uri("/FenviDor.GraphicsDesigner;component/Images/Lock.png", UriKind.Relative);
            dataSource.EndInit();
            lockImage.Source = dataSource;

            AdornerPanel.SetPlacement(lockImage, new GroupSelectionArranger());

            AdornerPanel panel = new AdornerPanel();
            // Foreground order draws the lock above the adorned content.
            panel.Order = AdornerOrder.Foreground;
            lockPanel = panel;

            lockPanel.Children.Add(lockImage);
            base.Adorners.Add(lockPanel);
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();
            base.ExtendedItem.PropertyChanged += new PropertyChangedEventHandler(OnExtendedItemPropertyChanged);
            // Needed once at start, because the handler reacts only to later property changes.
            UpdateLockVisibility();
        }

        protected override void OnRemove()
        {
            // A new delegate over the same method and instance compares equal, so this removes the
            // handler added in OnInitialized.
            base.ExtendedItem.PropertyChanged -= new PropertyChangedEventHandler(OnExtendedItemPropertyChanged);
            base.OnRemove();
        }

        private void OnExtendedItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A rotation position or angle change alters the matrix the arranger reads, so the
            // panel must arrange again. Other property names fall through untouched.
            if (e.PropertyName == ShapeRotate.RotatePositionProperty.Name || e.PropertyName == ShapeRotate.AngleProperty.Name)
            {
                lockPanel.InvalidateArrange();
            }

            if (e.PropertyName == DesignTimeProperties.IsLockedProperty.Name)
            {
                UpdateLockVisibility();
            }
        }

        private void UpdateLockVisibility()
        {
            bool isLocked = DesignItemExtension.IsLocked(base.ExtendedItem, false);
            lockImage.Visibility = isLocked ? Visibility.Visible : Visibility.Collapsed;
        }

        // Fields
        private readonly Image lockImage;
        private readonly AdornerPanel lockPanel;
    }
}
