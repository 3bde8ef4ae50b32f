/*
 * Code-behind for a WPF user control that only loads its XAML-defined content when constructed.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Build.Views
{
    public partial class KillGuiRequestView: UserControl
    {
        public KillGuiRequestView()
        {
            this.InitializeComponent();
        }
    }
}
