namespace FenviDor.Hmi.Components.Common.GuiQuery
{
    /// <summary>
    /// The view of <see cref="GuiQueryViewModel"/>.
    /// </summary>
    public partial class GuiQueryView
    {
        public GuiQueryView()
        {
            InitializeComponent();
        }
    }
}
