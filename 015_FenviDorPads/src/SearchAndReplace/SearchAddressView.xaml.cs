namespace FenviDor.Pads.SearchAndReplace
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for SearchAddressView.xaml
    /// </summary>
    public partial class SearchAddressView : UserControl
    {
        /// <summary>
        /// The view only loads its markup and has no logic of its own.
        /// </summary>
        public SearchAddressView()
        {
            InitializeComponent();
        }
    }
}
