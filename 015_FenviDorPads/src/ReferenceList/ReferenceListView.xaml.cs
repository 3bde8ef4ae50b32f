using System.Windows.Controls;

namespace FenviDor.Pads.ReferenceList
{
    /// <summary>
    /// Plain view of ReferenceListViewModel, which makes it in CreateView.
    /// </summary>
    public partial class ReferenceListView : UserControl
    {
        public ReferenceListView()
        {
            InitializeComponent();
        }
    }
}
