using System.Windows.Controls;

namespace FenviDor.Hmi.Components.Parts.NumericChar.CharSet
{
    /// <summary>
    /// Plain view of NumericCharCharSettingViewModel (written with it: the first commit has neither).
    /// </summary>
    public partial class NumericCharCharSettingView : UserControl
    {
        public NumericCharCharSettingView()
        {
            InitializeComponent();
        }
    }
}
