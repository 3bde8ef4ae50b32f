using System.Windows.Controls;

namespace FenviDor.HMI.HMISetting
{
    /// <summary>
    /// The mapped-address dialog's view: the fields bind to the view model and
    /// its model, the address editor shows as the active item, and the buttons bind by name to Save
    /// and Cancel.
    /// </summary>
    public partial class AddressMapSettingView : UserControl
    {
        public AddressMapSettingView()
        {
            InitializeComponent();
        }
    }
}
