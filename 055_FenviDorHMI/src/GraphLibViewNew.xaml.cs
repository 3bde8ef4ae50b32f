/*
 * Code-behind for a WPF user control whose constructor only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.HMI
{
    /// <summary>
    /// GraphLibViewNew.xaml 的交互逻辑
    /// </summary>
    public partial class GraphLibViewNew : UserControl
    {
        public GraphLibViewNew()
        {
            InitializeComponent();
        }
    }
}
