using System.Windows.Controls;

namespace FenviDor.HMI.HMISetting
{
    /// <summary>
    /// Interaction logic for KeyboardSettingView.xaml
    /// </summary>
    public partial class KeyboardSettingView : UserControl
    {
        public KeyboardSettingView()
        {
            // Loads the XAML-defined checkbox, radio button, group box and reset button; named
            // elements exist only after this call.
            InitializeComponent();
        }
    }
}
