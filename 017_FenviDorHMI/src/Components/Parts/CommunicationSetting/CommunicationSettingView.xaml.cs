using System.Windows.Controls;

namespace FenviDor.Hmi.Components.Parts.CommunicationSetting
{
    /// <summary>
    /// The numeric input's communication tab (CommunicationSettingViewModel).
    /// </summary>
    public partial class CommunicationSettingView : UserControl
    {
        public CommunicationSettingView()
        {
            InitializeComponent();
        }
    }
}
