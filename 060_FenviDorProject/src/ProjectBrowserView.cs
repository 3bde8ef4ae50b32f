/*
 * Code-behind for the project browser control; the constructor only loads the XAML-defined
 * content.
 */
using System.Windows.Controls;

namespace FenviDor.Project
{
    /// <summary>
    /// ProjectBrowserView.xaml 的交互逻辑
    /// </summary>
    public partial class ProjectBrowserView : UserControl
    {
        public ProjectBrowserView()
        {
            InitializeComponent();
        }
    }
}
