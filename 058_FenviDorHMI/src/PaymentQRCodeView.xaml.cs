/*
 * Code-behind for the payment QR-code dialog view; it only loads its XAML.
 */
using System.Windows.Controls;

namespace FenviDor.HMI
{
    /// <summary>
    /// PaymentQRCodeView.xaml 的交互逻辑
    /// </summary>
    public partial class PaymentQRCodeView : UserControl
    {
        public PaymentQRCodeView()
        {
            InitializeComponent();
        }

    }
}
