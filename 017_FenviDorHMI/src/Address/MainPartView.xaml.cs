namespace FenviDor.Hmi.Address
{
    /// <summary>
    /// View of MainPartViewModel: hosts the raw address editor.
    /// </summary>
    public partial class MainPartView
    {
        public MainPartView()
        {
            InitializeComponent();
        }
    }
}
