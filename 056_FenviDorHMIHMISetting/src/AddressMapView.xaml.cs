/*
 * WPF user control whose constructor only loads its XAML layout; AddressMapViewModel creates it in
 * CreateView.
 */
using System.Windows;
using System.Windows.Controls;
using FenviDor.Services.Fs;

namespace FenviDor.HMI.HMISetting
{
    /// <summary>
    /// AddressMapView.xaml 的交互逻辑
    /// </summary>
    public partial class AddressMapView : UserControl
    {
        public AddressMapView()
        {
            InitializeComponent();
        }
    }
}
