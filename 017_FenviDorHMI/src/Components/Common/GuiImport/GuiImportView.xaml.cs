namespace FenviDor.Hmi.Components.Common.GuiImport
{
    /// <summary>
    /// The view of <see cref="GuiImportViewModel"/>.
    /// </summary>
    public partial class GuiImportView
    {
        public GuiImportView()
        {
            InitializeComponent();
        }
    }
}
