/*
 * Defines a WPF user control whose constructor only loads its layout defined in markup.
 */
using System.Windows;
using System.Windows.Controls;

using Microsoft.Win32;


using RdpDataSet = System.Data.DataTable;
using RdpDataTable = System.Data.DataTable;
using RdpDataRow = System.Data.DataRow;
using System.Data;



namespace FenviDor.Build
{
    /// <summary>
    /// Interaction logic for DataConverEditView.xaml
    /// </summary>
    public partial class DataConverEditView : UserControl
    {
        public DataConverEditView()
        {
            // Builds the controls from the XAML, and named elements stay null until this call
            // returns.
            InitializeComponent();
        }
    }
}
