namespace FenviDor.Hmi.DeviceTag.CodeSysTagImport
{
    /// <summary>
    /// The view of the dialog that creates it; its view model uses none of its parts.
    /// </summary>
    public partial class CodeSysTagImportView
    {
        public CodeSysTagImportView()
        {
            InitializeComponent();
        }
    }
}
