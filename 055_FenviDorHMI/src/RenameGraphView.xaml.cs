using System.Windows;
using System.Windows.Controls;

namespace FenviDor.HMI
{
    /// <summary>
    /// 修改图形名称的界面。
    /// </summary>
    public partial class RenameGraphView : UserControl
    {
        /// <summary>
        /// 构造 FenviDor.HMI.RenameGraphView 实例。
        /// </summary>
        public RenameGraphView()
        {
            // Creates the named OK button and txtName text box declared in the markup.
            InitializeComponent();
        }
    }
}
