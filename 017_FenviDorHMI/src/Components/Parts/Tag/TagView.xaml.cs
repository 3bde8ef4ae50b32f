using System.Windows.Controls;

namespace FenviDor.Hmi.Components.Parts.Tag
{
    /// <summary>
    /// Plain view of TagViewModel.
    /// </summary>
    public partial class TagView : UserControl
    {
        public TagView()
        {
            InitializeComponent();
        }
    }
}
