using FenviDor.Services.Fs;
using FenviDor.View;

namespace FenviDor.Components.Parts.NumericCharPart {
  /// <summary>
  /// 常规ViewModel类
  /// </summary>
  public class NumericCharControlSettingViewModel : ScreenBase<NumericCharControlSettingPropertyInfo> {
    /// <summary>
    /// Initializes a new instance of the <see cref="NumericCharControlSettingViewModel"/> class.
    /// </summary>
    /// <param name="info">The info.</param>
    public NumericCharControlSettingViewModel(NumericCharControlSettingPropertyInfo info) {
      // This title is a fixed literal, not a resource lookup. The info argument is not stored, so
      // Model is never set here.
      DisplayName = "控制设置";
    }

    /// <summary>
    /// Creates the view.
    /// </summary>
    /// <returns></returns>
    protected override object CreateView() {
      return new NumericCharControlSettingView();
    }
  }
}
