/*
 * WPF user control code-behind that adds no behavior beyond building its markup-defined content.
 */
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;

namespace FenviDor.Build.Views
{
    /// <summary>
    /// Interaction logic for ClearRecordView.xaml
    /// </summary>
    public partial class ClearRecordView : UserControl
    {
        public ClearRecordView()
        {
            // Creates and connects the elements from the matching XAML file.
            InitializeComponent();
        }
    }
}
