/*
 * Immutable snapshot of one text as resolved for a single language: status id, language id, the
 * string, its font, alignment and margin. EffectiveTextManager builds these and measures them with
 * margins added. All setters are private, so values are fixed at construction.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Font;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using VerticalAlignment = System.Windows.VerticalAlignment;

namespace FenviDor.Hmi.Models.Components.Text
{
  public class ReadonlyText : IReadonlyText, IReadonlyTextPosition
  {
    public int StatusId { get; private set; }

    public int LanguageId { get; private set; }

    public System.String Text { get; private set; }

    public IReadonlyFont Font { get; private set; }

    public HorizontalAlignment HorizontalAlignment { get; private set; }

    public VerticalAlignment VerticalAlignment { get; private set; }

    public Thickness Margin { get; private set; }

    public ReadonlyText(int statusId, int languageId, System.String text, IReadonlyFont font, HorizontalAlignment horizontalAlignment, VerticalAlignment verticalAlignment, Thickness margin)
    {
      // Font must be non-null, since TextUtils.GetTextSize rejects a null font; text is not
      // checked and may be null or empty.
      if (font == null)
      {
        throw new System.ArgumentNullException("font");
      }
      this.StatusId = statusId;
      this.LanguageId = languageId;
      this.Text = text;
      this.Font = font;
      this.Margin = margin;
      this.VerticalAlignment = verticalAlignment;
      this.HorizontalAlignment = horizontalAlignment;
    }
  }
}
