using System.Windows.Controls;

namespace FenviDor.Hmi.Components.Parts.NumericChar.KeyBoard
{
    /// <summary>
    /// 数值输入键盘设置视图接口。
    /// /// </summary>
    public partial class NumericCharKeyBoardView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NumericCharKeyBoardView"/> class.
        /// </summary>
        public NumericCharKeyBoardView()
        {
            // Holds only a ContentControl named ActiveItem, which Caliburn.Micro binds to the
            // conductor's active item, the keyboard configuration view.
            this.InitializeComponent();
        }
    }
}
