/*
 * A WPF user control whose code-behind adds no logic beyond loading its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.GraphicsDesigner.ControlSetting
{
    /// <summary>
    /// Interaction logic for ControlSettingOriginalView.xaml
    /// </summary>
    public partial class ControlSettingOriginalView : UserControl
    {
        public ControlSettingOriginalView()
        {
            // This builds the elements declared in the paired XAML file.
            InitializeComponent();
        }
    }
}
