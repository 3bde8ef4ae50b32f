using System.Windows.Controls;

namespace FenviDor.HMI
{
    public partial class UserLevelConfigView : UserControl
    {
        public UserLevelConfigView()
        {
            InitializeComponent();
        }
    }
}
