using System.Windows.Controls;

namespace FenviDor.HMI
{
    /// <summary>
    /// The add-monitoring-register dialog's view: the alias and digit counts bind to the model, and the
    /// button binds by name to ConfirmAdd.
    /// </summary>
    public partial class MonitoringRegisterDetailView : UserControl
    {
        public MonitoringRegisterDetailView()
        {
            InitializeComponent();
        }
    }
}
