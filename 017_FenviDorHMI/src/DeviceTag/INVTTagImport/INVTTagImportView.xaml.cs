namespace FenviDor.Hmi.DeviceTag.INVTTagImport
{
    /// <summary>
    /// The view of the dialog that creates it; its view model uses none of its parts.
    /// </summary>
    public partial class INVTTagImportView
    {
        public INVTTagImportView()
        {
            InitializeComponent();
        }
    }
}
