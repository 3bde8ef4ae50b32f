/*
 * Code-behind for the list view of timed data transmissions; it only loads its XAML and is created
 * by DataTransmissionMainViewModel.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Components.Parts.DataTransmissionPart
{
    /// <summary>
    /// DataTransmissionMainView.xaml 的交互逻辑
    /// </summary>
    public partial class DataTransmissionMainView : UserControl
    {
        public DataTransmissionMainView()
        {
            InitializeComponent();
        }

    }
}
