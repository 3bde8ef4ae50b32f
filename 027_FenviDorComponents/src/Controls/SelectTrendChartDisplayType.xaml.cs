/*
 * Code-behind for a WPF user control whose layout and bindings come from its XAML, which the
 * constructor loads through InitializeComponent.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Components.Controls
{
    /// <summary>
    /// SelectTrendChartDisplayType.xaml 的交互逻辑
    /// </summary>
    public partial class SelectTrendChartDisplayType : UserControl, INotifyPropertyChanged
    {
        public SelectTrendChartDisplayType()
        {
            InitializeComponent();
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
