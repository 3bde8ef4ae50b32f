using System.Windows.Controls;

namespace FenviDor.Pads.ReferenceList
{
    /// <summary>
    /// Plain view of ReferenceListViewModel (written from its CreateView: the first commit has none).
    /// </summary>
    public partial class ReferenceListView : UserControl
    {
        public ReferenceListView()
        {
            InitializeComponent();
        }
    }
}
