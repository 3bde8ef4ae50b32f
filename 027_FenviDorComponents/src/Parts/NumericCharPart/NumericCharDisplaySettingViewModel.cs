using FenviDor.Services.Fs;
using FenviDor.View;

namespace FenviDor.Components.Parts.NumericCharPart {
  /// <summary>
  /// 常规ViewModel类
  /// </summary>
  public class NumericCharDisplaySettingViewModel : ScreenBase<NumericCharDisplaySettingPropertyInfo> {
    /// <summary>
    /// Initializes a new instance of the <see cref="NumericCharDisplaySettingViewModel"/> class.
    /// </summary>
    /// <param name="info">The info.</param>
    public NumericCharDisplaySettingViewModel(NumericCharDisplaySettingPropertyInfo info) {
      // This title is a fixed literal, not a resource lookup. The info argument is not stored, so
      // Model is never set here.
      DisplayName = "显示设置";
    }

    /// <summary>
    /// Creates the view.
    /// </summary>
    /// <returns></returns>
    protected override object CreateView() {
      return new NumericCharDisplaySettingView();
    }
  }
}
