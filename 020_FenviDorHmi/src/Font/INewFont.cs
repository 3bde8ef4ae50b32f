/*
 * Personal font settings built from nested, settable parts. INewFontInfo holds the base font and
 * an Advanced part, which holds scaling, spacing and a Shadow part; ToNewFontDto turns the whole
 * font into a NewFontDto. A font bound to a named style is exposed through
 * INewFontWithFontStyleData, which IHasFontStyle and INewFontWithPostion reach.
 */
namespace FenviDor.Hmi.Font {
  using FenviDor.Font;
  using Hmi.Font;

  //个人设置字体
  public interface INewFontInfo {
    FontType FontType { get; set; }
    bool IsMonospaced { get; set; }
    string FontName { get; set; }
    double FontSize { get; set; }
    bool IsBold { get; set; }
    bool IsItalic { get; set; }
    string FontColor { get; set; }
    FontAlignment Alignment { get; set; }
    INewFontAdvancedSettingsInfo Advanced { get; set; }
    NewFontDto ToNewFontDto();
  }

  //个人设置-高级设置
  public interface INewFontAdvancedSettingsInfo {
    bool UseHorizontalScaling { get; set; }
    int HorizontalScaling { get; set; }
    /// <summary>
    /// Unlike in IReadonlyFont, the spacing and shadow offsets here are plain ints, not nullable
    /// ones.
    /// </summary>
    int LineSpace { get; set; }
    int WordSpace { get; set; }
    bool UseShadow { get; set; }
    INewFontShadowSettingsInfo Shadow { get; set; }
  }

  //阴影
  public interface INewFontShadowSettingsInfo {
    string ShadowColor { get; set; }
    int ShadowOffsetX { get; set; }
    int ShadowOffsetY { get; set; }

  }

  //有准确字体样式名称的字体
  public interface INewFontWithFontStyleData {
    /// <summary>
    /// UseFontStyle tells whether FontStyleName applies, with Font holding the font data itself.
    /// </summary>
    bool UseFontStyle { get; }
    string FontStyleName { get;}
    INewFontInfo Font { get;}
  }

  public interface IHasFontStyle {
    INewFontWithFontStyleData FontStyleInfo { get; }
  }

  public interface INewFontWithPostion {
    INewFontWithFontStyleData FontWithStyleData { get; }
  }
}
