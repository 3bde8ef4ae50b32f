/*
 * Code-behind for the bar part's scale-and-mark XAML view; the constructor only loads the markup.
 */
using Microsoft.Windows.Controls;
using System.Windows;

namespace FenviDor.Components.Parts.BarPart
{
    /// <summary>
    ///     BarScaleAndMarkView.xaml 的交互逻辑
    /// </summary>
    public partial class BarScaleAndMarkView
    {
        public BarScaleAndMarkView()
        {
            InitializeComponent();
        }
    }
}
