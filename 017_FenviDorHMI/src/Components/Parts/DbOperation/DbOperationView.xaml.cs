/*
 * Code-behind for the database operation summary control. It only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Hmi.Components.Parts.DbOperation
{
    /// <summary>
    /// DbOperationView.xaml 的交互逻辑
    /// </summary>
    public partial class DbOperationView : UserControl
    {
        public DbOperationView()
        {
            InitializeComponent();
        }
    }
}
