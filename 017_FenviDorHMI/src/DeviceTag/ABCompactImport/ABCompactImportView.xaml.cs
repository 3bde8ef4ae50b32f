namespace FenviDor.Hmi.DeviceTag.ABCompactImport
{
    /// <summary>
    /// The view of the dialog that creates it; its view model uses none of its parts.
    /// </summary>
    public partial class ABCompactImportView
    {
        public ABCompactImportView()
        {
            InitializeComponent();
        }
    }
}
