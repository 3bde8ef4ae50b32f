/*
 * Code-behind for the table-name entry view: each edit of the text box passes the box's current
 * text to the callback given at construction, so the owning view model can re-check the name as
 * the user types.
 */
namespace FenviDor.HMI
{
    using System;
    using System.Windows.Controls;
    using System.Windows;
    using ICSharpCode.Core;

    /// <summary>
    /// StringTableCreationView.xaml 的交互逻辑
    /// </summary>
    public partial class StringTableCreationView : UserControl
    {
        // 当表名称改变时
        Action<string> TableNameChangedHandler;

        public StringTableCreationView(Action<string> action)
        {
            InitializeComponent();
            TableNameChangedHandler = action;
        }

        // 表名变化
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // A null callback is allowed; text edits are then ignored.
            if (TableNameChangedHandler != null)
            {
                TextBox tbxTable = sender as TextBox;
                TableNameChangedHandler(tbxTable.Text);
            }
        }
    }
}
