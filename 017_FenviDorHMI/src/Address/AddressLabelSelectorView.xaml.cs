namespace FenviDor.Hmi.Address
{
    /// <summary>
    /// View of AddressLabelSelectorViewModel: the labels to pick from.
    /// </summary>
    public partial class AddressLabelSelectorView
    {
        public AddressLabelSelectorView()
        {
            InitializeComponent();
        }
    }
}
