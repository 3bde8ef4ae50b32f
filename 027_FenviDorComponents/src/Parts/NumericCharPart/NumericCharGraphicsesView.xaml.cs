/*
 * Code-behind for the graphics view; it only loads its XAML through InitializeComponent and has no
 * logic of its own.
 */
using System.Windows.Controls;

namespace FenviDor.Components.Parts.NumericCharPart
{
    /// <summary>
    /// NumericCharGraphicsesView.xaml 的交互逻辑
    /// </summary>
    public partial class NumericCharGraphicsesView : UserControl
    {
        public NumericCharGraphicsesView()
        {
            InitializeComponent();
        }
    }
}
