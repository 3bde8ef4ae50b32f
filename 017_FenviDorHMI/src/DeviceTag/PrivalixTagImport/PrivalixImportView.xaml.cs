namespace FenviDor.Hmi.DeviceTag.PrivalixTagImport
{
    /// <summary>
    /// The view of the dialog that creates it; its view model uses none of its parts.
    /// </summary>
    public partial class PrivalixImportView
    {
        public PrivalixImportView()
        {
            InitializeComponent();
        }
    }
}
