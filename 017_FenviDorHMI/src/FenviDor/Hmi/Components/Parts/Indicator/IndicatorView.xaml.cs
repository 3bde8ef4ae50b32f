/*
 * Code-behind that only loads the indicator view's XAML.
 */
using System.Windows.Controls;

namespace FenviDor.Hmi.Components.Parts.Indicator
{
    public partial class IndicatorView : UserControl
    {
        public IndicatorView()
        {
            InitializeComponent();
        }
    }
}
