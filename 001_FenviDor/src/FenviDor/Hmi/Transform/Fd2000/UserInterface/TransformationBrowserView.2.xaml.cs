/*
 * Window code-behind that exposes a fixed bounds key, reports itself as not resizable, and focuses
 * the source file text box when it loads.
 */
using System.Windows;
using FenviDor.View;

namespace FenviDor.Hmi.Transform.Fd2000.UserInterface
{
 public partial class TransformationBrowserView : IWindowPositionAware
 {
  public TransformationBrowserView()
  {
   InitializeComponent();
  }

  public string PropertyName { get; } = "ImportDialog.WindowBounds";

  public bool IsResizable { get; } = false;

  private void OnSourceProjectFileNameTextBoxLoaded(object sender, RoutedEventArgs e)
  {
   SourceProjectFileNameTextBox.Focus();
  }
 }
}
