using System.Windows.Controls;

namespace FenviDor.Hmi.Components.Parts.MediaPlayerPart
{
    /// <summary>
    /// Plain view of MediaPlayerNormalViewModel (written with it: the first commit has neither).
    /// </summary>
    public partial class MediaPlayerNormalView : UserControl
    {
        public MediaPlayerNormalView()
        {
            InitializeComponent();
        }
    }
}
