namespace FenviDor.HMI.ImportExportNew
{
    using System.Windows.Controls;

    /// <summary>
    /// The alarm-and-event import dialog that AlarmAndEventImportViewModel creates: the chosen file and OK.
    /// </summary>
    public partial class AlarmAndEventImportView : UserControl
    {
        public AlarmAndEventImportView()
        {
            InitializeComponent();
        }
    }
}
