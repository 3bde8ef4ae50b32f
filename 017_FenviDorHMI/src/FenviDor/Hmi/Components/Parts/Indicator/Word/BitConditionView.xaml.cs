/*
 * Code-behind that only loads the bit condition view's XAML.
 */
using System.Windows.Controls;

namespace FenviDor.Hmi.Components.Parts.Indicator.Word
{
    public partial class BitConditionView : UserControl
    {
        public BitConditionView()
        {
            InitializeComponent();
        }
    }
}
