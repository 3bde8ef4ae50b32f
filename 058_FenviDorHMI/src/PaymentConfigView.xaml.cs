/*
 * Code-behind for the payment settings view that caps the reminder text box at 64 bytes in the
 * system default encoding, where a character may take more than one byte.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using FenviDor.HMI.Controls;

namespace FenviDor.HMI
{
    /// <summary>
    /// PaymentConfigView.xaml 的交互逻辑
    /// </summary>
    public partial class PaymentConfigView : UserControl
    {

        public PaymentConfigView()
        {
            InitializeComponent();
          
        }
        private void textBoxTips_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            string s = (sender as TextBox).Text;
            // Measures the text before the new input is applied, so typing stops once the box
            // already holds 64 bytes or more.
            if (System.Text.Encoding.Default.GetBytes(s).Length>=64)
            {
                e.Handled = true;
            }
        }
        private void textBoxTips_TextChanged(object sender, TextChangedEventArgs e)
        {
            string s = (sender as TextBox).Text;
            TextChange[] list = new TextChange[e.Changes.Count];
            e.Changes.CopyTo(list, 0);

            // Catches changes the preview check misses, such as pastes. With 60 bytes, a 10-byte
            // paste gives 70, so the first change's added text is removed and the caret returns to
            // its offset.
            if (System.Text.Encoding.Default.GetBytes(s).Length > 64)
            {
                //撤销操作
                this.textBoxTips.Text = this.textBoxTips.Text.Remove(list[0].Offset, list[0].AddedLength);
                //光标回位
                this.textBoxTips.Select(list[0].Offset, 0);
            }
        }
    }
}
