/*
 * Code-behind for the save-title-to-text-library dialog; it only loads the XAML.
 */
using System.Windows.Controls;

namespace FenviDor.HMI.Controls
{
    public partial class TitleSettingSaveToTextLibView : UserControl
    {
        public TitleSettingSaveToTextLibView()
        {
            InitializeComponent();
        }
    }
}
