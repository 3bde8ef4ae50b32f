namespace FenviDor.Hmi.DeviceTag.SuperConImport
{
    /// <summary>
    /// The view of the dialog that creates it; its view model uses none of its parts.
    /// </summary>
    public partial class SuperConImportView
    {
        public SuperConImportView()
        {
            InitializeComponent();
        }
    }
}
