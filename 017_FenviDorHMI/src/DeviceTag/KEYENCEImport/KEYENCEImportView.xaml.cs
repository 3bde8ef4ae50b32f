namespace FenviDor.Hmi.DeviceTag.KEYENCEImport
{
    /// <summary>
    /// The view of the dialog that creates it; its view model uses none of its parts.
    /// </summary>
    public partial class KEYENCEImportView
    {
        public KEYENCEImportView()
        {
            InitializeComponent();
        }
    }
}
