/*
 * Code-behind for the graph's WPF view; its constructor only loads the XAML content.
 */
using System.Windows.Controls;

namespace FenviDor.HMI
{
    /// <summary>
    /// GraphView.xaml 的交互逻辑
    /// </summary>
    public partial class GraphView : UserControl
    {
        public GraphView()
        {
            InitializeComponent();
        }
    }
}
