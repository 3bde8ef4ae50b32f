/*
 * WPF user control code-behind that only loads its XAML through InitializeComponent.
 */
using System.Windows.Controls;

namespace FenviDor.Hmi.FontStyleLibrary
{
    public partial class FontStyleLibraryView : UserControl
    {
        public FontStyleLibraryView()
        {
            InitializeComponent();
        }
    }
}
