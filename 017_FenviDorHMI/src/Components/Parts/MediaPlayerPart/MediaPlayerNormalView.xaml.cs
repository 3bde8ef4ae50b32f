using System.Windows.Controls;

namespace FenviDor.Hmi.Components.Parts.MediaPlayerPart
{
    /// <summary>
    /// Plain view of MediaPlayerNormalViewModel.
    /// </summary>
    public partial class MediaPlayerNormalView : UserControl
    {
        public MediaPlayerNormalView()
        {
            InitializeComponent();
        }
    }
}
