/*
 * Code-behind for the component info view; its constructor only loads the XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.HMI
{
    /// <summary>
    /// ComponentInfoView.xaml 的交互逻辑
    /// </summary>
    public partial class ComponentInfoView : UserControl
    {
        public ComponentInfoView()
        {
            InitializeComponent();
        }
    }
}
