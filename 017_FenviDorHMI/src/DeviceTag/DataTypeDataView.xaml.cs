/*
 * Code-behind for the data type view; its constructor only loads the layout defined in XAML.
 */
using System.Windows.Controls;

namespace FenviDor.Hmi.DeviceTag
{
    /// <summary>
    ///     DataTypeDataView.xaml
    /// </summary>
    public partial class DataTypeDataView : UserControl
    {
        public DataTypeDataView()
        {
            this.InitializeComponent();
        }
    }
}
