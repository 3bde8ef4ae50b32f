/*
 * Shows width and height labels on the primary selected element in the designer, registered for
 * every FrameworkElement in place of the designer's SizeDisplayExtension. Both labels bind to the
 * selected component through their DataContext, are placed by DisplayLabelArranger and start
 * hidden until ShowWidthAndHeightDisplay is called.
 */
using System.Windows;

using System.Windows.Controls;
using ICSharpCode.WpfDesign.Adorners;
using ICSharpCode.WpfDesign.Designer.Controls;
using ICSharpCode.WpfDesign.Extensions;
using DisplayArrange;


namespace FenviDor.GraphicsDesigner.Extensions
{
    [ExtensionFor(typeof(FrameworkElement), OverrideExtension = typeof(ICSharpCode.WpfDesign.Designer.Extensions.SizeDisplayExtension))]
    public class CustomSizeDisplayExtension :  PrimarySelectionAdornerProvider
    {
        HeightDisplay heightDisplay;
        WidthDisplay widthDisplay;

        protected override void OnInitialized() {
            base.OnInitialized();
            // When ExtendedItem is null both fields stay null, so the properties return null and
            // Show/HideWidthAndHeightDisplay would throw on them.
            if (ExtendedItem != null)
            {
                heightDisplay = new HeightDisplay();
                heightDisplay.DataContext = ExtendedItem.Component;
                widthDisplay = new WidthDisplay();
                widthDisplay.DataContext = ExtendedItem.Component;

                // Each label gets its own arranger instance.
                AddAdorners(new DisplayLabelArranger(), heightDisplay);
                AddAdorners(new DisplayLabelArranger(), widthDisplay);
                // Hidden rather than Collapsed, so the labels keep taking part in layout while
                // invisible.
                heightDisplay.Visibility = System.Windows.Visibility.Hidden;
                widthDisplay.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        public HeightDisplay HeightDisplay
        {
            get { return heightDisplay; }
        }

        public WidthDisplay WidthDisplay
        {
            get { return widthDisplay; }
        }

        public void ShowWidthAndHeightDisplay()
        {
            HeightDisplay.Visibility = Visibility.Visible;
            WidthDisplay.Visibility = Visibility.Visible;
        }

        public void HideWidthAndHeightDisplay()
        {
            HeightDisplay.Visibility = Visibility.Hidden;
            WidthDisplay.Visibility = Visibility.Hidden;
        }
    }
}
