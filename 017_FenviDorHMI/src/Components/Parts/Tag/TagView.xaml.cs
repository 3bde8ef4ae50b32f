using System.Windows.Controls;

namespace FenviDor.Hmi.Components.Parts.Tag
{
    /// <summary>
    /// Plain view of TagViewModel (written with it: the first commit has neither).
    /// </summary>
    public partial class TagView : UserControl
    {
        public TagView()
        {
            InitializeComponent();
        }
    }
}
