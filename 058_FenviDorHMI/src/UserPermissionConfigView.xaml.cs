using System.Windows.Controls;

namespace FenviDor.HMI
{
    public partial class UserPermissionConfigView : UserControl
    {
        public UserPermissionConfigView()
        {
            InitializeComponent();
        }
    }
}
