/*
 * Presents a NewFontData object through the writable font interface, so font-editing code can read
 * and change it like any other font. Most properties pass straight through to the wrapped data or
 * its Advanced section. Underline, orientation, line and word spacing and the shadow settings
 * ignore writes, because their setters throw the value away. Clone copies the current values into
 * a new FontModel, and Load copies another font's values in through these same setters.
 */
#region Using

using System;

using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Font;

#endregion

namespace FenviDor.Build.Adapter
{
  public class TagTextFontInfoBuildAdapter : IWritableFont
  {
    public FontType FontType
    {
      get { return NewFont.FontType; }
      set { NewFont.FontType = value; }
    }

    public bool IsMonospaced
    {
      get { return NewFont.IsMonospaced; }
      set { NewFont.IsMonospaced = value; }
    }

    public string FontName
    {
      get { return NewFont.FontName; }
      set { NewFont.FontName = value; }
    }

    public double FontSize
    {
      get { return NewFont.FontSize; }
      set { NewFont.FontSize = value; }
    }

    public bool IsBold
    {
      get { return NewFont.IsBold; }
      set { NewFont.IsBold = value; }
    }

    public bool IsItalic
    {
      get { return NewFont.IsItalic; }
      set { NewFont.IsItalic = value; }
    }

    public bool IsUnderline
    {
      // Underline always reads as false and writes are dropped, so a Clone never has underline
      // set, whatever the source font had.
      get { return false; }
      set { }
    }

    public string FontColor
    {
      get { return NewFont.FontColor; }
      set { NewFont.FontColor = value; }
    }

    public FontAlignment Alignment
    {
      get { return NewFont.Alignment; }
      set { NewFont.Alignment = value; }
    }

    public bool HorizontalScalingIsEnabled
    {
      get { return NewFont.Advanced.UseHorizontalScaling; }
      set { NewFont.Advanced.UseHorizontalScaling = value; }
    }

    public int HorizontalScaling
    {
      get { return NewFont.Advanced.HorizontalScaling; }
      set { NewFont.Advanced.HorizontalScaling = value; }
    }

    public int? LineSpace
    {
      // The stored spacing is readable, but the empty setter means Load leaves it as it was.
      // WordSpace below behaves the same way.
      get { return NewFont.Advanced.LineSpace; }
      set { }
    }

    public int? WordSpace
    {
      get { return NewFont.Advanced.WordSpace; }
      set { }
    }

    public FontOrientation Orientation
    {
      // Always reports LeftToRight and ignores writes, so this value never reaches the wrapped
      // data.
      get { return FontOrientation.LeftToRight; }
      set { }
    }

    public bool ShadowEffectIsEnabled
    {
      get { return NewFont.Advanced.UseShadow; }
      set { }
    }

    public string ShadowColor
    {
      get
      {
        // If no shadow object exists, the colour falls back to "Black". The offsets below return
        // null in that case, through the null-conditional.
        return NewFont.Advanced.Shadow != null
          ? NewFont.Advanced.Shadow.ShadowColor
          : "Black";
      }
      set { }
    }

    public int? ShadowOffsetX
    {
      get { return NewFont.Advanced.Shadow?.ShadowOffsetX; }
      set { }
    }

    public int? ShadowOffsetY
    {
      get { return NewFont.Advanced.Shadow?.ShadowOffsetY; }
      set { }
    }

    /// <summary>
    /// Builds the copy from this adapter's getters, so the fixed values (underline false,
    /// LeftToRight) are what the copy receives.
    /// </summary>
    public IWritableFont Clone()
    {
      var result = new FontModel();

      result.FontType = FontType;
      result.IsMonospaced = IsMonospaced;
      result.FontName = FontName;
      result.FontSize = FontSize;
      result.IsBold = IsBold;
      result.IsItalic = IsItalic;
      result.IsUnderline = IsUnderline;
      result.FontColor = FontColor;
      result.Alignment = Alignment;
      result.HorizontalScalingIsEnabled = HorizontalScalingIsEnabled;
      result.HorizontalScaling = HorizontalScaling;
      result.LineSpace = LineSpace;
      result.WordSpace = WordSpace;
      result.Orientation = Orientation;
      result.ShadowEffectIsEnabled = ShadowEffectIsEnabled;
      result.ShadowColor = ShadowColor;
      result.ShadowOffsetX = ShadowOffsetX;
      result.ShadowOffsetY = ShadowOffsetY;

      return result;
    }

    /// <summary>
    /// The font argument is read without a null check. Only the pass-through properties actually
    /// change the wrapped data.
    /// </summary>
    public void Load(IReadonlyFont font)
    {
      FontType = font.FontType;
      IsMonospaced = font.IsMonospaced;
      FontName = font.FontName;
      FontSize = font.FontSize;
      IsBold = font.IsBold;
      IsItalic = font.IsItalic;
      IsUnderline = font.IsUnderline;
      FontColor = font.FontColor;
      Alignment = font.Alignment;
      HorizontalScalingIsEnabled = font.HorizontalScalingIsEnabled;
      HorizontalScaling = font.HorizontalScaling;
      LineSpace = font.LineSpace;
      WordSpace = font.WordSpace;
      Orientation = font.Orientation;
      ShadowEffectIsEnabled = font.ShadowEffectIsEnabled;
      ShadowColor = font.ShadowColor;
      ShadowOffsetX = font.ShadowOffsetX;
      ShadowOffsetY = font.ShadowOffsetY;
    }

    /// <summary>
    /// Routes the read-only interface's Clone to the public one, so both return the same kind of
    /// FontModel copy.
    /// </summary>
    IReadonlyFont IReadonlyFont.Clone()
    {
      return Clone();
    }

    public NewFontData NewFont
    {
      get { return _newFontData; }
    }

    /// <summary>
    /// Rejecting null here lets every property use NewFont without checking it first.
    /// </summary>
    public TagTextFontInfoBuildAdapter([NotNull] NewFontData newFontData)
    {
      if (newFontData == null)
      {
        throw new ArgumentNullException("newFontData");
      }

      _newFontData = newFontData;
    }

    private readonly NewFontData _newFontData;
  }
}
