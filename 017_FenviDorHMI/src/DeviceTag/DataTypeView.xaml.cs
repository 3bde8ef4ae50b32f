using System.Windows.Controls;

namespace FenviDor.Hmi.DeviceTag
{
    /// <summary>
    ///     Interaction logic for DataTypeView.xaml
    /// </summary>
    public partial class DataTypeView : UserControl
    {
        public DataTypeView()
        {
            this.InitializeComponent();
        }
    }
}
