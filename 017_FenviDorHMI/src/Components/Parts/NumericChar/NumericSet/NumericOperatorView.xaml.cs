/*
 * Code-behind that only loads the XAML-defined layout of the view.
 */
using System.Windows.Controls;

namespace FenviDor.Hmi.Components.Parts.NumericChar.NumericSet
{
    public partial class NumericOperatorView : UserControl
    {
        public NumericOperatorView()
        {
            InitializeComponent();
        }
    }
}
