using System.Windows.Controls;

namespace FenviDor.Hmi.Components.Parts.NumericChar.CharSet
{
    /// <summary>
    /// Plain view of NumericCharCharSettingViewModel.
    /// </summary>
    public partial class NumericCharCharSettingView : UserControl
    {
        public NumericCharCharSettingView()
        {
            InitializeComponent();
        }
    }
}
