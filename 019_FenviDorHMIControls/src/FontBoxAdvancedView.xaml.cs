/*
 * Code-behind for a user control whose constructor only loads its XAML-defined content through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.HMI.Controls
{
    /// <summary>
    /// Interaction logic for FontBoxAdvancedView.xaml
    /// </summary>
    public partial class FontBoxAdvancedView : UserControl
    {
        public FontBoxAdvancedView()
        {
            InitializeComponent();
        }
    }
}
