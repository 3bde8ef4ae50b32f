/*
 * Code-behind for the kill-GUI-request view, whose constructor builds the XAML-defined content by
 * calling InitializeComponent.
 */
namespace FenviDor.Build.Views
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for KillGuiRequestView.xaml
    /// </summary>
    public partial class KillGuiRequestView : UserControl
    {
        public KillGuiRequestView()
        {
            this.InitializeComponent();
        }
    }
}
