/*
 * Code-behind for the node-group dialog view: it loads the XAML and filters keystrokes in the node
 * id box so that only digits and a few editing keys reach it.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace FenviDor.HMI.Controls
{
    /// <summary>
    /// CreateOrEditOPCUANodeGroupView.xaml 的交互逻辑
    /// </summary>
    public partial class CreateOrEditOPCUANodeGroupView : UserControl
    {
        public CreateOrEditOPCUANodeGroupView()
        {
            InitializeComponent();
        }

        private void NodeIdTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            #region 禁止输入非数字
            //Key.D0到Key.D9是主键盘上的0到9
            //Key.NumPad0到Key.NumPad9是小键盘上的0到9
            //其他键盘操作不禁用，
            if ((e.Key < Key.D0 || e.Key > Key.D9) && (e.Key < Key.NumPad0 || e.Key > Key.NumPad9) && e.Key != Key.Delete && e.Key != Key.Return && e.Key != Key.Back && e.Key != Key.Tab && e.Key != Key.Right && e.Key != Key.Left)
            {
                // Digits from both key rows plus Delete, Enter, Backspace, Tab and the left and
                // right arrows pass; marking any other key handled stops it before the text box
                // sees it.
                e.Handled = true;
            }
            #endregion
        }
    }
}
