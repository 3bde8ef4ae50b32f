/*
 * Code-behind for the font settings user control. Its layout comes entirely from its XAML.
 */
using System.Windows.Controls;


namespace FenviDor.Components.Parts
{
    /// <summary>
    /// FontSettingView.xaml 的交互逻辑
    /// </summary>
    public partial class FontSettingView : UserControl
    {
        public FontSettingView()
        {
            InitializeComponent();
        }
    }
}
