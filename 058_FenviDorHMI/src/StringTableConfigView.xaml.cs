/*
 * Code-behind for the string table settings view that keeps its numeric text boxes digit-only.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Text.RegularExpressions;
using FenviDor.Hmi;
using FenviDor.Hmi.Services;
using FenviDor.DBModel;

namespace FenviDor.HMI
{
    /// <summary>
    /// StringTableConfigView.xaml 的交互逻辑
    /// </summary>
    public partial class StringTableConfigView : System.Windows.Controls.UserControl
    {
        public StringTableConfigView()
        {
            InitializeComponent();
        }

        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Rejects any input chunk that contains a non-digit, so "12" passes and "1a" is
            // blocked whole.
            Regex re = new Regex("[^0-9]+");
            e.Handled = re.IsMatch(e.Text);
        }

        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Space and Enter are blocked at key-down, alongside the digit-only text filter.
            if (e.Key == Key.Space || e.Key == Key.Return)
            {
                e.Handled = true;
            }
        }
    }
}
