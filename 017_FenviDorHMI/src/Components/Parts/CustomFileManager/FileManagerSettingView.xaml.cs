/*
 * Code-behind for the file manager settings dialog; it only loads the layout defined in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Hmi.Components.Parts.CustomFileManager
{
    /// <summary>
    /// FileManagerSettingView.xaml 的交互逻辑
    /// </summary>
    public partial class FileManagerSettingView : UserControl
    {
        public FileManagerSettingView()
        {
            InitializeComponent();

        }
    }
}
