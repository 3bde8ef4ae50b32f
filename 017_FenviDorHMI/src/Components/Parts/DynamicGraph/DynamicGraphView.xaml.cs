/*
 * Code-behind for the dynamic graph view, which only initialises its XAML components.
 */
using System.Windows.Controls;

namespace FenviDor.Hmi.Components.Parts.DynamicGraph
{
    /// <summary>
    /// DynamicGraphView.xaml 的交互逻辑
    /// </summary>
    public partial class DynamicGraphView : UserControl
    {
        public DynamicGraphView()
        {
            InitializeComponent();
        }
    }
}
