using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Components.Parts.NumericCharPart {
  /// <summary>
  /// FSStudio字符集-View
  /// </summary>
  public partial class NumericCharCharSetView : UserControl {
    /// <summary>
    /// Initializes a new instance of the <see cref="NumericCharCharSetView"/> class.
    /// </summary>
    public NumericCharCharSetView() {
      // Loads the XAML that creates the named group box this view exposes.
      InitializeComponent();
    }
  }
}
