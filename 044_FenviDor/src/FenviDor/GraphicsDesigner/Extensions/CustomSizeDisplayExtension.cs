/*
 * Replaces the designer's standard size readout for every framework element with a pair of height
 * and width display adorners shown while the element is the primary selection. OnInitialized
 * creates both displays, binds them to the selected component and adds them as hidden adorners.
 * Other code then toggles them together through the show and hide methods, which rely on
 * OnInitialized having created both displays.
 */
using ICSharpCode.WpfDesign.Adorners;
using ICSharpCode.WpfDesign.Extensions;
using System.Windows;
using System.Windows.Controls;
using ICSharpCode.WpfDesign.Designer.Controls;
using DisplayAdorners;

namespace FenviDor.GraphicsDesigner.Extensions
{
    [ExtensionFor(typeof(FrameworkElement), OverrideExtension = typeof(ICSharpCode.WpfDesign.Designer.Extensions.SizeDisplayExtension))]
    public class CustomSizeDisplayExtension : PrimarySelectionAdornerProvider
    {

        private HeightDisplay _heightDisplay;

        public HeightDisplay HeightDisplay
        {
            get { return _heightDisplay; }
        }

        private WidthDisplay _widthDisplay;

        public WidthDisplay WidthDisplay
        {
            get { return _widthDisplay; }
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();

            // With no extended item, no displays are created and both fields stay null.
            if (ExtendedItem == null)
                return;

            // Binding to the component lets each display read the live size of the selected
            // element.
            _heightDisplay = new HeightDisplay()
            {
                DataContext = ExtendedItem.Component,
            };

            _widthDisplay = new WidthDisplay()
            {
                DataContext = ExtendedItem.Component
            };

            AddAdorners(new DisplayAdornerArranger(), HeightDisplay);
            AddAdorners(new DisplayAdornerArranger(), WidthDisplay);
            // Both start hidden, so adding the adorners alone shows nothing until
            // ShowWidthAndHeightDisplay is called.
            HeightDisplay.Visibility = Visibility.Hidden;
            WidthDisplay.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// 显示宽度和高度
        /// </summary>
        public void ShowWidthAndHeightDisplay()
        {
            HeightDisplay.Visibility = Visibility.Visible;
            WidthDisplay.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// 隐藏宽度和高度
        /// </summary>
        public void HideWidthAndHeightDisplay()
        {
            HeightDisplay.Visibility = Visibility.Hidden;
            WidthDisplay.Visibility = Visibility.Hidden;
        }
    }
}
