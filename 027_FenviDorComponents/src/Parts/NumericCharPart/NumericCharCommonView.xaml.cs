using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Asynchronous;
using FenviDor.Locating;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.Common;

namespace FenviDor.Components.Parts.NumericCharPart {
  /// <summary>
  /// Interaction logic for NumericCharCommonView.xaml
  /// </summary>
  public partial class NumericCharCommonView : UserControl, ILocator {
    public NumericCharCommonView() {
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
      // The dictionary is built lazily, once the view has loaded, so that ReadAddress and
      // WriteAddress exist when a locating request maps to them.
      return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () => new Dictionary<IdentityLocationFrame, FrameworkElement>() { { NumercCharCommonLocationTable.ReadAddress, ReadAddress }, { NumercCharCommonLocationTable.WriteAddress, WriteAddress } });
    }
  }
}
