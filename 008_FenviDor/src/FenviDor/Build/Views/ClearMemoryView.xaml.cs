/*
 * WPF user control code-behind whose only logic is loading its XAML-declared layout.
 */
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;

namespace FenviDor.Build.Views
{
    /// <summary>
    /// Interaction logic for ClearMemoryView.xaml
    /// </summary>
    public partial class ClearMemoryView : UserControl
    {
        public ClearMemoryView()
        {
            // Without this call the elements declared in the XAML are never created.
            InitializeComponent();
        }
    }
}
