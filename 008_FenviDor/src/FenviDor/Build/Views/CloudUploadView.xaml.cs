/*
 * Code-behind that only builds the XAML-defined layout for the cloud upload view.
 */
using System.Windows.Controls;

namespace FenviDor.Build.Views
{
    /// <summary>
    /// CloudUploadView.xaml 的交互逻辑
    /// </summary>
    public partial class CloudUploadView : UserControl
    {
        public CloudUploadView()
        {
            InitializeComponent();
        }
    }
}
