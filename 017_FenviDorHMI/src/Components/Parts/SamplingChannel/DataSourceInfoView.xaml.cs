/*
 * Code-behind for a WPF user control whose constructor only loads its XAML-defined content through
 * InitializeComponent.
 */
namespace FenviDor.Hmi.Components.Parts.SamplingChannel
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for DataSourceInfoView.xaml
    /// </summary>
    public partial class DataSourceInfoView : UserControl
    {
        public DataSourceInfoView()
        {
            this.InitializeComponent();
        }
    }
}
