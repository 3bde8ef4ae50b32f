using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Components.Parts.NumericCharPart {
  /// <summary>
  /// NumericCharControlSettingView class.
  /// </summary>
  public partial class NumericCharControlSettingView : UserControl {
    /// <summary>
    /// Initializes a new instance of the <see cref="NumericCharControlSettingView"/> class.
    /// </summary>
    public NumericCharControlSettingView() {
      // Loads the empty grid layout defined in XAML for this settings page.
      InitializeComponent();
    }
  }
}
