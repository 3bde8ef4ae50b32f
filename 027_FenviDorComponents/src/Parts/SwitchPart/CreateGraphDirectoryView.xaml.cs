/*
 * WPF user control that CreateGraphDirectoryViewModel.GetView returns as its dialog view; it only
 * loads its markup.
 */
using System.Windows.Controls;

namespace FenviDor.Components.Parts.SwitchPart
{
    public partial class CreateGraphDirectoryView : UserControl
    {
        public CreateGraphDirectoryView()
        {
            InitializeComponent();
        }
    }
}
