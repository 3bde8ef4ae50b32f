/*
 * Measures text in a given font and converts fonts into the TFont structure that the measuring
 * code uses. GetTextSize builds a TFont through GetFontId, GetFont and ConvertToTFont, then asks
 * the presentation layer's TextUtils for the size. Results for non-empty text are cached under a
 * key made from the text and the font fields.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.Hmi.Font;
using FenviDor.Models.HMI;
using FenviDor.Services;
using Torvoto.Presentation;
using TFont = FenviDor.Build.Common.Structs.TFont;

namespace FenviDor.Hmi.Models.Components.Text
{
  public static class TextUtils
  {
    /// <summary>
    /// Process-wide size cache keyed by the string built in GetTextSize. This class only adds
    /// entries, so a measured size is reused for every later call with the same key.
    /// </summary>
    private static readonly IDictionary<string, Size> dictionaryTextSize = new Dictionary<String, Size>();

    public static Size GetTextSize(System.String text, IReadonlyFont fontInfo, bool isChar = false, bool canMonospaced = false)
    {
      if (fontInfo == null)
      {
        throw new System.ArgumentNullException("fontInfo");
      }

      Size result = new Size(1, 1);

      if (!System.String.IsNullOrEmpty(text))
      {
        // The key includes italic, underline, word spacing, scaling, monospacing, isChar and canMonospaced.
        // Texts share one cached size only when all of these match.
        string key = text + "-" + fontInfo.FontName + "-" + fontInfo.FontSize + "-" + fontInfo.LineSpace + "-" + fontInfo.FontType + "-" + fontInfo.IsBold
          + "-" + fontInfo.IsItalic + "-" + fontInfo.IsUnderline + "-" + fontInfo.WordSpace + "-" + fontInfo.HorizontalScalingIsEnabled + "-" + fontInfo.HorizontalScaling
          + "-" + fontInfo.IsMonospaced + "-" + isChar + "-" + canMonospaced;

        if (dictionaryTextSize.ContainsKey(key))
        {
          result = dictionaryTextSize[key];
        }
        else
        {
          ushort fontId = GetFontId(fontInfo.FontName);

          TFont font = GetFont(fontInfo, fontId, isChar, canMonospaced);
          result = FenviDor.GraphicsDesigner.Presentation.Media.TextUtils.GetTextSize(text, font);

          dictionaryTextSize.Add(key, result);
        }
      }
      else
      {
        // Null or empty text bypasses the cache and is measured on every call.
        ushort fontId = GetFontId(fontInfo.FontName);
        TFont font = GetFont(fontInfo, fontId, isChar, canMonospaced);
        result = FenviDor.GraphicsDesigner.Presentation.Media.TextUtils.GetTextSize(text, font);
      }

      return result;
    }

    /// <summary>
    /// Font file service used by GetFontId. While it is still null, it is fetched from
    /// Fs.FontFileService on first use, and callers may assign it beforehand.
    /// </summary>
    public static IFontFileService fontFileServiceObj = null;

    public static TFont GetFont(IReadonlyFont font, ushort fontId, bool isChar = false, bool canMonospaced = false)
    {
      // Colour depth is fixed at 32 bits without reversal, and isChar sets bit 30 of the flag word
      // after conversion.
      var tFont = ConvertToTFont(font, 32, false, canMonospaced);
      tFont._id = fontId;

      if (isChar)
      {
        global::Torvoto.BitHelper.SetBitOn(ref tFont._flag, 30);
      }

      return tFont;
    }

    public static ushort GetFontId(System.String fontFamily)
    {
      try
      {
        if (fontFileServiceObj == null)
        {
          fontFileServiceObj = Fs.FontFileService;
        }

        return FenviDor.GraphicsDesigner.Presentation.Media.TextUtils.GetFontId(fontFamily, fontFileServiceObj.GetFontFile(fontFamily), false);
      }
      catch (System.InvalidOperationException ex)
      {
        // On failure the message is shown asynchronously through the application dispatcher and
        // font id 0 is returned, so measuring continues with that id.
        System.Windows.Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
        {
          Fs.MessageService.ShowError(ex.Message);
        }));

        return 0;
      }
    }

    public static TFont ConvertToTFont(this IReadonlyFont obj, int colorBits, bool reverseColor, bool canMonospaced)
    {
      // Flags are ORed onto a fresh TFont: italic 1, bold 2, underline 4, center 16, right 32, and
      // left adds nothing; for example, bold italic centered gives 19.
      TFont tFont = new TFont();

      if (obj.IsItalic)
      {
        tFont._flag |= 1u;
      }

      if (obj.IsBold)
      {
        tFont._flag |= 2u;
      }

      if (obj.IsUnderline)
      {
        tFont._flag |= 4u;
      }

      switch (obj.Alignment)
      {
        case FontAlignment.Center:
          tFont._flag |= 16u;
          break;

        case FontAlignment.Left:
        default:
          tFont._flag |= 0u;
          break;

        case FontAlignment.Right:
          tFont._flag |= 32u;
          break;
      }

      if (obj.IsItalic)
      {
        tFont._flag |= 1u;
      }

      if (obj.IsBold)
      {
        tFont._flag |= 2u;
      }

      if (obj.IsUnderline)
      {
        tFont._flag |= 4u;
      }

      switch (obj.Alignment)
      {
        case FontAlignment.Center:
          tFont._flag |= 16u;
          break;

        case FontAlignment.Left:
        default:
          tFont._flag |= 0u;
          break;

        case FontAlignment.Right:
          tFont._flag |= 32u;
          break;
      }

      // Horizontal scaling, shadow and top-to-bottom orientation add 4096, 8192 and 16384, and bit
      // 31 is set only when the font is monospaced and the caller allows it.
      if (obj.HorizontalScalingIsEnabled)
      {
        tFont._flag |= 4096u;
      }

      if (obj.ShadowEffectIsEnabled)
      {
        tFont._flag |= 8192u;
      }

      if (obj.Orientation == FontOrientation.TopToBottom)
      {
        tFont._flag |= 16384u;
      }

      if (obj.IsMonospaced && canMonospaced)
      {
        global::Torvoto.BitHelper.SetBitOn(ref tFont._flag, 31);
      }

      // Convert.ToUInt16 and ToInt16 throw OverflowException when a size, spacing, scaling or
      // shadow offset falls outside the target range, such as a negative line space.
      tFont._size = System.Convert.ToUInt16(obj.FontSize);

      // The brush pattern and the brush background both take the font colour.
      tFont._brh._flag = 1;
      tFont._brh._pat = obj.FontColor.ToColor(colorBits, reverseColor);
      tFont._brh._bk = obj.FontColor.ToColor(colorBits, reverseColor);
      tFont._sclVal = System.Convert.ToUInt16(obj.HorizontalScaling);
      tFont._rowSpace = System.Convert.ToUInt16(obj.LineSpace);
      tFont._colSpace = System.Convert.ToUInt16(obj.WordSpace);

      tFont._shd.Offset._x = System.Convert.ToInt16(obj.ShadowOffsetX);
      tFont._shd.Offset._y = System.Convert.ToInt16(obj.ShadowOffsetY);
      tFont._shd._c = obj.ShadowColor.ToColor(colorBits, reverseColor);

      return tFont;
    }
  }
}
