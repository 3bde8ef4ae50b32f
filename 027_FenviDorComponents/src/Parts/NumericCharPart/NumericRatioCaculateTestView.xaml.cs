using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Components.Parts.NumericCharPart {
  /// <summary>
  /// Interaction logic for NumericRatioCaculateTestView.xaml
  /// </summary>
  public partial class NumericRatioCaculateTestView : UserControl {
    /// <summary>
    /// Initializes a new instance of the <see cref="NumericRatioCaculateTestView"/> class.
    /// </summary>
    public NumericRatioCaculateTestView() {
      // Loads the XAML that creates the OK button. Caliburn binds that button to the OK method.
      InitializeComponent();
    }
  }
}
