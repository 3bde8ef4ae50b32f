namespace FenviDor.Hmi.DeviceTag.OmronTagImport
{
    /// <summary>
    /// The view of the dialog that creates it; its view model uses none of its parts.
    /// </summary>
    public partial class OmronTagImportView
    {
        public OmronTagImportView()
        {
            InitializeComponent();
        }
    }
}
