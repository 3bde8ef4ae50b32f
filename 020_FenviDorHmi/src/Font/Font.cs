/*
 * Font contracts. IReadonlyFont holds every font setting, with Clone and Load. IWritableFont
 * redeclares the same members with setters using new, so one public get/set property in a class
 * satisfies both. IFontInfo adds change notification, and IEditableFontInfo joins it with
 * IWritableFont.
 */
using Torvoto.Annotations;

namespace FenviDor.Hmi.Font {
  /// <summary>
  /// Values count from 0 by declaration order: Vector 0, Lattice 1, Graphic 2, Library 3, CodeText
  /// 4, Bold 5. Inserting a member before the end shifts the numbers after it.
  /// </summary>
  public enum FontType {
    Vector,
    Lattice,
    Graphic,
    // 001's language config converter sets it for a system font.
    Library,
    // Read by 008's FontCacheBuilder: a text font with no font file, whose font id is 0.
    CodeText,
    // 009's recipe display sets it on its button captions.
    Bold,
  }

  public enum FontAlignment {
    Left,
    Center,
    Right
  }

  public interface IReadonlyFont {
    FontType FontType { get; }
    bool IsMonospaced { get; }
    string FontName { get; }
    double FontSize { get; }
    bool IsBold { get; }
    bool IsItalic { get; }
    bool IsUnderline { get; }
    string FontColor { get; }
    FontAlignment Alignment { get; }
    bool HorizontalScalingIsEnabled { get; }
    int HorizontalScaling { get; }
    int? LineSpace { get; } //行间距
    int? WordSpace { get; }//词间距
    FenviDor.GraphicsDesigner.Presentation.Shapes.FontOrientation Orientation { get; }
    bool ShadowEffectIsEnabled { get; }
    string ShadowColor { get; }
    int? ShadowOffsetX { get; }
    int? ShadowOffsetY { get; }
    /// <summary>
    /// Clone is NotNull here, and each derived interface redeclares it with new to return its own
    /// type.
    /// </summary>
    [NotNull]
    IReadonlyFont Clone();
    /// <summary>
    /// Load takes another font, which must not be null, as its source.
    /// </summary>
    void Load([NotNull] IReadonlyFont font);
  }
  
  public interface IWritableFont : IReadonlyFont {
    new FontType FontType { get; set; }
    new bool IsMonospaced { get; set; }
    new string FontName { get; set; }
    new double FontSize { get; set; }
    new bool IsBold { get; set; }
    new bool IsItalic { get; set; }
    new bool IsUnderline { get; set; }
    new string FontColor { get; set; }
    new FontAlignment Alignment { get; set; }
    new bool HorizontalScalingIsEnabled { get; set; }
    new int HorizontalScaling { get; set; }
    new int? LineSpace { get; set; } //行间距
    new int? WordSpace { get; set; }//词间距
    new FenviDor.GraphicsDesigner.Presentation.Shapes.FontOrientation Orientation { get; set; }
    new bool ShadowEffectIsEnabled { get; set; }
    new string ShadowColor { get; set; }
    new int? ShadowOffsetX { get; set; }
    new int? ShadowOffsetY { get; set; }
    [NotNull]
    new IWritableFont Clone();
  }

  public interface IFontInfo : System.ComponentModel.INotifyPropertyChanged, IReadonlyFont {
    [NotNull]
    new IFontInfo Clone();
  }

  public interface IEditableFontInfo : IFontInfo, System.ComponentModel.INotifyPropertyChanged, IReadonlyFont, IWritableFont {
    /// <summary>
    /// Without this redeclaration, Clone called through IEditableFontInfo would be ambiguous
    /// between IFontInfo.Clone and IWritableFont.Clone.
    /// </summary>
    new IEditableFontInfo Clone();
  }
}
