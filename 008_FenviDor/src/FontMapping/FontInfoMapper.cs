/*
 * Converts a drawing object's font settings into a FontEntry record. The font comes from the font
 * style library when a style is in use. Otherwise it comes from the object's own font, or a
 * default when that is null. An adapter exposes the font's properties. These are packed into
 * StyleFlags bits, a font code looked up by name and type, sizes and spacing, and colours adjusted
 * by project and device settings.
 */
using System;
using Torvoto.Presentation;
using FenviDor.Font;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.FontStyleLibrary;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Hmi.Models.Device;
using FenviDor.Hmi.Models.Font;
using Serialization.Nodes;
using ServiceHost;

namespace FontMapping
{
  internal static class FontInfoMapper
  {
    /// <summary>
    /// Both parameters are typed as Object, so a destination that is not NewFontWithFontStyleData
    /// or a source that is not a ServiceContainer makes the casts throw InvalidCastException.
    /// </summary>
    public static FontEntry BuildEditableFontInfo(this Object destination, Object source)
    {
      FontEntry fontEntry = new FontEntry();
      NewFontWithFontStyleData fontStyleData = (NewFontWithFontStyleData) destination;
      AppServices services = (AppServices) ((BuildContexts.ServiceContainer) source).Services;
      object fontInfo;
      // When a style is in use, the style library's data replaces the object's own font entirely.
      if (fontStyleData.UseFontStyle)
      {
        fontInfo = new NewFontData(((IReadonlyFontStyleLibraryService) services.FontStyleLibraryService).GetNewFontDataByFontStyleName(fontStyleData.FontStyleName).ToNewFontDto());
      }
      else
      {
        fontInfo = fontStyleData.Font;
        // A null own font falls back to default font data, so the adapter always receives a font.
        if (fontInfo == null)
          fontInfo = new NewFontData(NewFontDto.Default());
      }
      NewFontInfoToEditableFontInfoAdapter editableFontInfoAdapter = new NewFontInfoToEditableFontInfoAdapter((INewFontInfo) fontInfo);
      // Each property ORs in its own bit, so italic and bold together give 3, and adding underline
      // gives 7.
      if (editableFontInfoAdapter.IsItalic)
        fontEntry.StyleFlags |= 1u;
      if (editableFontInfoAdapter.IsBold)
        fontEntry.StyleFlags |= 2u;
      if (editableFontInfoAdapter.IsUnderline)
        fontEntry.StyleFlags |= 4u;
      // Left or any other alignment adds no bit, leaving those bits zero.
      switch (editableFontInfoAdapter.Alignment)
      {
        case FontAlignment.Center:
          fontEntry.StyleFlags |= 16u;
          break;
        case FontAlignment.Right:
          fontEntry.StyleFlags |= 32u;
          break;
      }
      if (editableFontInfoAdapter.FontType == FontType.QRCode)
        fontEntry.StyleFlags |= 256u;
      if (editableFontInfoAdapter.HorizontalScalingIsEnabled)
        fontEntry.StyleFlags |= 4096u;
      if (editableFontInfoAdapter.ShadowEffectIsEnabled)
        fontEntry.StyleFlags |= 8192u;
      if (editableFontInfoAdapter.Orientation == FontOrientation.HorizonLeftToRightTop90)
        fontEntry.StyleFlags |= 16384u;
      fontEntry.FontCode = ((FontCodeResolver) services.ResourceService).GetFontCode(editableFontInfoAdapter.FontName, editableFontInfoAdapter.FontType);
      // Convert.ToUInt16 throws OverflowException for values outside 0 to 65535, and the spacing
      // conversions below behave the same way.
      fontEntry.FontSize = Convert.ToUInt16(editableFontInfoAdapter.FontSize);
      // The colour adjustment value and the reverse flag are read once and reused for every colour
      // conversion below.
      int adjustedColor = ((HMIProjectModel) ((IModelHost) services.DeviceService).Model).AdjustedColor;
      ((StyleEffects.ColorPair) fontEntry.Colors).ColorMode = 1u;
      bool reverseColor = ((ILocalDevice) ((IReadonlyDeviceService) services.DeviceService).GetLocalDevice()).ReverseColor;
      ((StyleEffects.ColorPair) fontEntry.Colors).ForeColor = ColorHelper.ToColor(editableFontInfoAdapter.FontColor, adjustedColor, reverseColor);
      ((StyleEffects.ColorPair) fontEntry.Colors).BackColor = ColorHelper.ToColor(editableFontInfoAdapter.FontColor, adjustedColor, reverseColor);
      fontEntry.HorizontalScaling = Convert.ToUInt16(editableFontInfoAdapter.HorizontalScaling);
      fontEntry.LineSpace = Convert.ToUInt16(editableFontInfoAdapter.LineSpace);
      fontEntry.WordSpace = Convert.ToUInt16(editableFontInfoAdapter.WordSpace);
      ((ChildNode) ((ChildRecordWriter) fontEntry.Shadow).GetChild()).OffsetX = Convert.ToInt16(editableFontInfoAdapter.ShadowOffsetX);
      ((ChildNode) ((ChildRecordWriter) fontEntry.Shadow).GetChild()).OffsetY = Convert.ToInt16(editableFontInfoAdapter.ShadowOffsetY);
      ((ChildRecordWriter) fontEntry.Shadow).RecordId = ColorHelper.ToColor(editableFontInfoAdapter.ShadowColor, adjustedColor, reverseColor);
      return fontEntry;
    }
  }
}
