/*
 * Code-behind for the database import and export settings dialog. The constructor only loads its
 * XAML layout.
 */
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using FenviDor.View;

namespace FenviDor.Hmi.Components.Parts.DbOperation
{
    /// <summary>
    /// DbOperationSettingView.xaml 的交互逻辑
    /// </summary>
    public partial class DbOperationSettingView : UserControl
    {
        public DbOperationSettingView()
        {
            InitializeComponent();
        }
    }
}
