namespace FenviDor.Hmi.DeviceTag.KEYENCEImport
{
    /// <summary>
    /// The view of the dialog that creates it; its view model uses none of its parts.
    /// </summary>
    public partial class KEYENCEImportViewKvX520
    {
        public KEYENCEImportViewKvX520()
        {
            InitializeComponent();
        }
    }
}
