using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Components.Parts.NumericCharPart {
  /// <summary>
  /// NumericCharDisplaySettingView class.
  /// </summary>
  public partial class NumericCharDisplaySettingView : UserControl {
    /// <summary>
    /// Initializes a new instance of the <see cref="NumericCharDisplaySettingView"/> class.
    /// </summary>
    public NumericCharDisplaySettingView() {
      // Loads the empty grid layout defined in XAML for this settings page.
      InitializeComponent();
    }
  }
}
