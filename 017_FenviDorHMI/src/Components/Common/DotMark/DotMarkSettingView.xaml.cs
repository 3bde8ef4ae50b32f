using System.Windows.Controls;

namespace FenviDor.Hmi.Components.Common.DotMark
{
    public partial class DotMarkSettingView : UserControl
    {
        public DotMarkSettingView()
        {
            InitializeComponent();
        }
    }
}
