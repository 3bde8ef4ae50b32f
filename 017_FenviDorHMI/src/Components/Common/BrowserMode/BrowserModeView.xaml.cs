namespace FenviDor.Hmi.Components.Common.BrowserMode
{
    /// <summary>
    /// The view of <see cref="BrowserModeViewModel"/>.
    /// </summary>
    public partial class BrowserModeView
    {
        public BrowserModeView()
        {
            InitializeComponent();
        }
    }
}
