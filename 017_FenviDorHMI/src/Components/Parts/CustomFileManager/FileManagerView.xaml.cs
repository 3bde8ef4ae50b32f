/*
 * Code-behind for the file manager panel view; it only loads its XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Hmi.Components.Parts.CustomFileManager
{
    /// <summary>
    /// FileManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class FileManagerView : UserControl
    {
        public FileManagerView()
        {
            InitializeComponent();
        }
    }
}
