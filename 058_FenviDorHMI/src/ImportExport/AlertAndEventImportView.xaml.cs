/*
 * Code-behind for the import page; its constructor only loads the XAML-defined layout.
 */
namespace FenviDor.HMI.ImportExport
{
    using System.Windows.Controls;

    public partial class AlertAndEventImportView : Page
    {
        public AlertAndEventImportView()
        {
            InitializeComponent();
        }
    }

}
