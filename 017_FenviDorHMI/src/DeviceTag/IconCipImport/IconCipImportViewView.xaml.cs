namespace FenviDor.Hmi.DeviceTag.IconCipImport
{
    /// <summary>
    /// The view of the dialog that creates it; its view model uses none of its parts.
    /// </summary>
    public partial class IconCipImportViewView
    {
        public IconCipImportViewView()
        {
            InitializeComponent();
        }
    }
}
