using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Asynchronous;
using FenviDor.Locating;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.Font;

namespace FenviDor.Components.Parts.NumericCharPart {
  /// <summary>
  /// Interaction logic for NumericCharFontView.xaml
  /// </summary>
  public partial class NumericCharFontView : UserControl, ILocator {
    /// <summary>
    /// Initializes a new instance of the <see cref="NumericCharFontView"/> class.
    /// </summary>
    public NumericCharFontView() {
      // Loads the XAML that creates FontBox, which Locate maps to its location entry.
      InitializeComponent();
    }

    /// <summary>
    /// Locates the specified ILocatingConextProvider.
    /// </summary>
    /// <param name="locatingContext">The locating Context.</param>
    /// <param name="token">The token.</param>
    /// <param name="errorCallback">The error callback.</param>
    /// <returns></returns>
    public Task Locate(LocatingContext locatingContext, CancellationToken token, System.Action<Error> errorCallback) {
      // Only the FontBox is registered for locating. The alignment toggles cannot be reached by a
      // locate request.
      return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () => new Dictionary<IdentityLocationFrame, FrameworkElement>() { { CharFontLocationTable.FontBox, FontBox } });
    }
  }
}
