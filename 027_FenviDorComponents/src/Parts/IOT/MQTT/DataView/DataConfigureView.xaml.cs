/*
 * Code-behind for the data configuration view that restricts what can be typed into its text
 * boxes. One handler accepts only digits, three accept digits, dots and minus signs, and a
 * text-change handler resets the text to 0 once it holds a second dot.
 */
using System.Data;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Input;

namespace FenviDor.Components.Parts.IOT.MQTT.DataView
{
    /// <summary>
    /// DataConfigureView.xaml 的交互逻辑
    /// </summary>
    public partial class DataConfigureView
    {
        public DataConfigureView()
        {
            InitializeComponent();
        }

        // 使用正则表达式来过滤输入文本，只允许输入数字
        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // 允许的数字字符正则表达式
            // e.Text - 被测试的字符串
            e.Handled = new Regex("[^0-9]+").IsMatch(e.Text);
        }
        /// <summary>
        /// Rejects typed text holding any character other than 0-9, dot or minus. The order and
        /// count of signs are not checked, so --1 can still be entered.
        /// </summary>
        private void TextBox_PreviewTextInput_1(object sender, TextCompositionEventArgs e)
        {
            Regex regex = new Regex("[^0-9.-]+"); //正则表达式
            e.Handled = regex.IsMatch(e.Text);
        }
        private void TextBox_PreviewTextInput_2(object sender, TextCompositionEventArgs e)
        {
            Regex regex = new Regex("[^0-9.-]+"); //正则表达式
            e.Handled = regex.IsMatch(e.Text);
        }
        private void TextBox_PreviewTextInput_3(object sender, TextCompositionEventArgs e)
        {
            Regex regex = new Regex("[^0-9.-]+"); //正则表达式
            e.Handled = regex.IsMatch(e.Text);
        }
        /// <summary>
        /// Counts dots from left to right; at the second one, as in 1.2.3, the whole text becomes
        /// 0. Setting Text raises this handler again, but 0 has no dot, so the loop ends there.
        /// </summary>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            int k = 0;
            var textbox = sender as TextBox;
            string s = textbox.Text;
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '.')
                {
                    k++;
                    if (k > 1)
                    {
                        decimal result;
                        decimal.TryParse(textbox.Text, out result);
                        textbox.Text = "0";
                        return;
                    }
                }
            }
        }

    }
}
