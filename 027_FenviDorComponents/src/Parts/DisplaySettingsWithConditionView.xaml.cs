/*
 * Code-behind for a user control whose whole layout is defined in its XAML and loaded by
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace FenviDor.Components.Parts
{
    /// <summary>
    /// DisplaySettingsWithConditionView.xaml 的交互逻辑
    /// </summary>
    public partial class DisplaySettingsWithConditionView : UserControl
    {
        public DisplaySettingsWithConditionView()
        {
            InitializeComponent();
        }
    }
}
