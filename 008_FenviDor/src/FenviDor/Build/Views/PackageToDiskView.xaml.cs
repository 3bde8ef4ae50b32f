/*
 * Code-behind for the package dialog; when it loads, keyboard focus moves to the file name box.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Build.Views
{
  public partial class PackageToDiskView : UserControl
  {
    public PackageToDiskView()
    {
      this.InitializeComponent();
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
      TxtFileName.Focus();
    }
  }
}
