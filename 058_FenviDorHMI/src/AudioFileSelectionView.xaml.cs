/*
 * Code-behind that only loads the control's XAML layout and has no logic of its own.
 */
using System.Windows.Controls;
using FenviDor.Project;

namespace FenviDor.HMI
{
    /// <summary>
    /// Interaction logic for AudioFileSelectionView.xaml
    /// </summary>
    public partial class AudioFileSelectionView : UserControl
    {
        public AudioFileSelectionView()
        {
            InitializeComponent();
        }
    }
}
