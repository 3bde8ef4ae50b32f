using System.Windows.Controls;

namespace FenviDor.Hmi.Components.Common.DataSample
{
    public partial class DataSampleControlView : UserControl
    {
        public DataSampleControlView()
        {
            InitializeComponent();
        }
    }
}
