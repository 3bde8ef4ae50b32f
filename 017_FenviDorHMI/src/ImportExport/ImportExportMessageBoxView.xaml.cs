/*
 * Code-behind for the import/export message box view; its constructor only builds the XAML-defined
 * layout through InitializeComponent.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Hmi.ImportExport
{
    /// <summary>
    /// ImportExportMessageBoxView.xaml 的交互逻辑
    /// </summary>
    public partial class ImportExportMessageBoxView : UserControl
    {
        public ImportExportMessageBoxView()
        {
            this.InitializeComponent();
        }
    }
}
