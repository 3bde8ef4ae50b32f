/*
 * Code-behind for the graph selection control; its constructor only loads the XAML.
 */
using Torvoto.Controls;
using System.Windows.Controls;

namespace FenviDor.HMI
{
    /// <summary>
    /// 图形选择控件。
    /// </summary>
    public partial class GraphLibView
    {
        public GraphLibView()
        {
            InitializeComponent();
        }
    }
}
