/*
 * Converts a read-only font description into a TFont build record by reading each property through
 * small wrappers that cast an untyped argument to its concrete type. ToBuildFont packs style,
 * alignment, font type, scaling, shadow and orientation into one bit field. It resolves a font id
 * through the HMI library service. It turns colors into numbers using the project model's
 * AdjustedColor and a flag obtained from BuildService.Instance. Sizes, spacing and scaling go
 * through Convert, so out-of-range values throw OverflowException rather than wrapping.
 */
using System; using System.Collections; using System.Collections.Generic; using System.ComponentModel; using System.Diagnostics; using System.IO; using System.Linq; using System.Reflection; using System.Text; using System.Threading; namespace FontRecords { 
#nullable disable
using System.Runtime.CompilerServices;
using BuildContexts;
using DeviceHosting;
using Rules2;
using Torvoto.Presentation;
using FenviDor.Build;
using FenviDor.Build.Common.Structs;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Device;


/// <summary>
/// Every helper takes object and casts it, so passing the wrong type fails with
/// InvalidCastException inside the helper, not at the caller.
/// </summary>
internal static class ReadonlyFontMapper
{
  /// <summary>
  /// Needs font to implement IReadonlyFont and buildContext to be a BuildContext whose Services is
  /// a StudioServiceContainer. Example: a bold, middle-aligned Yahei font gets _flag 2 | 16 | 256 =
  /// 274.
  /// </summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  public static TFont ToBuildFont(this object font, object buildContext)
  {
    TFont tfont = new TFont();
    // Style bits are italic 1, bold 2 and underline 4; they are set independently, so any
    // combination can appear.
    if (ReadItalic(font))
      tfont._flag |= 1U;
    if (ReadBold(font))
      tfont._flag |= 2U;
    if (ReadUnderline(font))
      tfont._flag |= 4U;
    // Alignment uses bits 16 and 32. Left adds nothing, and an alignment value not listed also
    // leaves both bits clear, which makes it indistinguishable from Left.
    switch (ReadAlignment(font))
    {
      case FontAlignment.Left:
        tfont._flag |= 0U;
        break;
      case FontAlignment.Middle:
        tfont._flag |= 16U;
        break;
      case FontAlignment.Right:
        tfont._flag |= 32U;
        break;
    }
    // Only the Yahei font type sets bit 256; the type is read again below for the id lookup.
    if (ReadFontType(font) == FontType.Yahei)
      tfont._flag |= 256U;
    if (ReadHorizontalScalingEnabled(font))
      tfont._flag |= 4096U;
    if (ReadShadowEffectEnabled(font))
      tfont._flag |= 8192U;
    if (ReadOrientation(font) == FontOrientation.Clockwise)
      tfont._flag |= 16384U;
    // The library service is cast to FontIdResolver, which maps the font name and type to a 16-bit
    // id.
    tfont._id = FindFontId(GetHostServices(GetServices(buildContext)), ReadFontName(font), ReadFontType(font));
    // Convert.ToUInt16 rounds a fractional size to the nearest integer, with halves going to the
    // even value (12.5 becomes 12, 13.5 becomes 14). It throws OverflowException below 0 or above
    // 65535.
    tfont._size = ToUnsignedSize(ReadFontSize(font));
    // The project model's AdjustedColor is passed into every color conversion below.
    int lineColor = ReadAdjustedColor(GetModel(GetProjectContext(GetServices(buildContext))));
    tfont._brh._flag = 1U;
    // Holds the result of UseBgrForCurrentModel, which ToColor receives as its third argument.
    bool isDesignMode = CheckBuildService(GetBuildServiceInstance());
    // Pattern and background are both built from the font color with the same arguments, so both
    // fields get the same value.
    tfont._brh._pat = ParseColor(ReadFontColor(font), lineColor, isDesignMode);
    tfont._brh._bk = ParseColor(ReadFontColor(font), lineColor, isDesignMode);
    // Scaling is an int; values outside 0 to 65535 throw OverflowException.
    tfont._sclVal = ToUnsignedScale(ReadHorizontalScaling(font));
    // Spacing values are converted through their boxed form, so any numeric type is accepted as
    // long as it fits in 0 to 65535.
    tfont._rowSpace = ToUnsignedValue((object) ((IReadonlyFont) font).LineSpace);
    tfont._colSpace = ToUnsignedValue((object) ((IReadonlyFont) font).WordSpace);
    Point shadowOffset = (Point) GetShadowOffset(tfont._shd);
    // Offsets are converted with Convert.ToInt16, so each must lie between -32768 and 32767.
    shadowOffset._x = ToSignedOffset((object) ((IReadonlyFont) font).ShadowOffsetX);
    shadowOffset._y = ToSignedOffset((object) ((IReadonlyFont) font).ShadowOffsetY);
    // The shadow color uses the same AdjustedColor and flag as the text color.
    tfont._shd._c = ParseColor(ReadShadowColor(font), lineColor, isDesignMode);
    return tfont;
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static bool ReadItalic(object a) => ((IReadonlyFont) a).IsItalic;

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static bool ReadBold(object a) => ((IReadonlyFont) a).IsBold;

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static bool ReadUnderline(object a) => ((IReadonlyFont) a).IsUnderline;

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static FontAlignment ReadAlignment(object a) => ((IReadonlyFont) a).Alignment;

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static FontType ReadFontType(object a) => ((IReadonlyFont) a).FontType;

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static bool ReadHorizontalScalingEnabled(object a) => ((IReadonlyFont) a).HorizontalScalingIsEnabled;

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static bool ReadShadowEffectEnabled(object a) => ((IReadonlyFont) a).ShadowEffectIsEnabled;

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static FontOrientation ReadOrientation(object a) => ((IReadonlyFont) a).Orientation;

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static object GetServices(object a) => ((BuildContext) a).Services;

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static object GetHostServices(object a) => ((StudioServiceContainer) a).GetHmiLibraryService();

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static object ReadFontName(object a) => ((IReadonlyFont) a).FontName;

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static ushort FindFontId(object a, object b, FontType c) => ((FontIdResolver) a).GetFontId((string) b, c);

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static double ReadFontSize(object a) => ((IReadonlyFont) a).FontSize;

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static ushort ToUnsignedSize(double a) => Convert.ToUInt16(a);

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static object GetProjectContext(object a) => ((StudioServiceContainer) a).GetHmiProjectBuilder();

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static object GetModel(object a) => ((IModelHolder) a).Model;

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static int ReadAdjustedColor(object a) => ((HMIProjectModel) a).AdjustedColor;

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static object GetBuildServiceInstance() => (object) BuildService.Instance;

  /// <summary>
  /// Reads nothing from the font; the answer depends only on the BuildService singleton's current
  /// model.
  /// </summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static bool CheckBuildService(object a) => ((BuildService) a).UseBgrForCurrentModel();

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static object ReadFontColor(object a) => ((IReadonlyFont) a).FontColor;

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static uint ParseColor(object a, int b, bool c) => ColorHelper.ToColor((string) a, b, c);

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static int ReadHorizontalScaling(object a) => ((IReadonlyFont) a).HorizontalScaling;

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static ushort ToUnsignedScale(int a) => Convert.ToUInt16(a);

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static ushort ToUnsignedValue(object a) => Convert.ToUInt16(a);

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static object GetShadowOffset(object a) => (object) ((TShadow) a).Offset;

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static short ToSignedOffset(object a) => Convert.ToInt16(a);

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static object ReadShadowColor(object a) => ((IReadonlyFont) a).ShadowColor;
}
}
