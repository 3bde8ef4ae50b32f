/*
 * Converts a font setting into a TFont record that holds packed style bits, a font id, size,
 * spacing, brush colors and shadow values. The font comes from a named font style when
 * UseFontStyle is set. Otherwise it comes from the stored font, or from the default font when that
 * is null. All values are read through an editable-info adapter. Colors pass through ColorHelper
 * with the project's adjusted color and the model's byte-order choice.
 */
using System;
using Torvoto.Presentation;
using FenviDor.Build;
using FenviDor.Build.Common.Structs;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.FontStyleLibrary;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Hmi.Models.Font;
using BuildContexts;
using BuildServices;

namespace FontConversion
{
	internal static class FontInfoConverter
	{
		/// <summary>
		/// 新フォント情報を元に　シリアライズに使用できるフォントテキスト情報に変換する
		/// </summary>
		public static TFont ConvertToTFont(this object fontData, object buildContext)
		{
			TFont c = new TFont();
			// Both casts throw InvalidCastException when the arguments are of other types.
			NewFontWithFontStyleData styleData = (NewFontWithFontStyleData)fontData;
			HmiServiceContainer services = ((IBuildContext)buildContext).Services;

			object source;
			if (styleData.UseFontStyle)
			{
				IReadonlyFontStyleLibraryService fontStyleService = services.FontStyleLibraryService();
				source = new NewFontData(fontStyleService.GetNewFontDataByFontStyleName(styleData.FontStyleName).ToNewFontDto());
			}
			else
			{
				source = styleData.Font;
				if (source == null)
				{
					source = new NewFontData(FenviDor.Font.NewFontDto.Default());
				}
			}

			NewFontInfoToEditableFontInfoAdapter f = new NewFontInfoToEditableFontInfoAdapter((FenviDor.Hmi.Font.INewFontInfo)source);

			// Each enabled option ORs its own bit into _flag, so bold, italic and underlined text
			// gives 1|2|4 = 7.
			if (f.IsItalic)
			{
				c._flag |= 1u;
			}
			if (f.IsBold)
			{
				c._flag |= 2u;
			}
			if (f.IsUnderline)
			{
				c._flag |= 4u;
			}

			// Any alignment other than Center or Right leaves both alignment bits clear.
			switch (f.Alignment)
			{
				case FenviDor.Hmi.Font.FontAlignment.Center:
					c._flag |= 16u;
					break;
				case FenviDor.Hmi.Font.FontAlignment.Right:
					c._flag |= 32u;
					break;
			}

			FenviDor.Hmi.Font.FontType p = f.FontType;
			if (p == FenviDor.Hmi.Font.FontType.Vector)
			{
				c._flag |= 256u;
			}
			if (f.HorizontalScalingIsEnabled)
			{
				c._flag |= 4096u;
			}
			if (f.ShadowEffectIsEnabled)
			{
				c._flag |= 8192u;
			}
			if (f.Orientation == FontOrientation.TopToBottom)
			{
				c._flag |= 16384u;
			}

			c._id = services.DataLibraryService().GetFontId(f.FontName, p);
			// Convert.ToUInt16 throws OverflowException for values outside 0 to 65535, and the
			// same applies to the spacing values below.
			c._size = Convert.ToUInt16(f.FontSize);

			int g = services.HmiProjectService().Model.AdjustedColor;
			c._brh._flag = 1u;
			bool i = BuildService.Instance.UseBgrForCurrentModel();
			// The pattern and background colors both come from the font color.
			c._brh._pat = ColorHelper.ToColor(f.FontColor, g, i);
			c._brh._bk = ColorHelper.ToColor(f.FontColor, g, i);

			c._sclVal = Convert.ToUInt16(f.HorizontalScaling);
			c._rowSpace = Convert.ToUInt16(f.LineSpace);
			c._colSpace = Convert.ToUInt16(f.WordSpace);

			// The offsets are stored as Int16, so negative values are kept.
			c._shd.Offset._x = Convert.ToInt16(f.ShadowOffsetX);
			c._shd.Offset._y = Convert.ToInt16(f.ShadowOffsetY);
			c._shd._c = ColorHelper.ToColor(f.ShadowColor, g, i);

			return c;
		}
	}
}
