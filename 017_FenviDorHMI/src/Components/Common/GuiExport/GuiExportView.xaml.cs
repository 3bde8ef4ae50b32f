namespace FenviDor.Hmi.Components.Common.GuiExport
{
    /// <summary>
    /// The view of <see cref="GuiExportViewModel"/>.
    /// </summary>
    public partial class GuiExportView
    {
        public GuiExportView()
        {
            InitializeComponent();
        }
    }
}
