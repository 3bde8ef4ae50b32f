/*
 * Code-behind for the package dialog's view; once it is loaded, keyboard focus moves to the file
 * name box.
 */
namespace FenviDor.Build.Views
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Automation;

    public partial class PackageToDiskView : UserControl
    {
        public PackageToDiskView()
        {
            this.InitializeComponent();

            this.Loaded += (sender, e) => this.TxtFileName.Focus();
        }
    }
}
