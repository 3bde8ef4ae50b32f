/*
 * Code-behind for a WPF user control whose layout is defined in XAML; the constructor only loads
 * that markup.
 */
using System.Windows;
using System.Windows.Controls;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// 动态图元控制
    /// </summary>
    public partial class DynamicGraphWithControlView : UserControl
    {
        public DynamicGraphWithControlView()
        {
            this.InitializeComponent();
        }
    }
}
