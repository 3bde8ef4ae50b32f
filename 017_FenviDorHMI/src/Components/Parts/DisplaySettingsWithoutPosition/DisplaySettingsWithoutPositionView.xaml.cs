/*
 * Code-behind for the display settings control without position. It only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Hmi.Components.Parts.DisplaySettingsWithoutPosition
{
    /// <summary>
    /// DisplaySettingsWithoutPositionView.xaml 的交互逻辑
    /// </summary>
    public partial class DisplaySettingsWithoutPositionView : UserControl
    {
        public DisplaySettingsWithoutPositionView()
        {
            InitializeComponent();
        }
    }
}
