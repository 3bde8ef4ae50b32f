/*
 * Code-behind for the member editing dialog view; its constructor only loads the layout defined in
 * XAML.
 */
using System.Windows.Controls;

namespace FenviDor.Hmi.DeviceTag
{
    /// <summary>
    ///     DataTypeMemberItemView.xaml
    /// </summary>
    public partial class DataTypeMemberItemView : UserControl
    {
        public DataTypeMemberItemView()
        {
            this.InitializeComponent();
        }
    }
}
