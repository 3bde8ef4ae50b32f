/*
 * Builds the native TFont record from text settings. The flag word uses bit 0 for italic, bit 1
 * for bold, bit 2 for underline, bits 4–5 for alignment (16 centre, 32 right), bit 12 for
 * horizontal scaling, bit 13 for shadow, bit 14 for top-to-bottom and bit 31 for monospace.
 * ConvertFrom(TextBlock) reads the block's own properties. ConvertFromNew prefers an attached
 * FontTextBlock and otherwise repeats those same reads. The FontParameter overload also sets the
 * font id and shadow from explicit values.
 */
using Torvoto.Presentation;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Font;
using FenviDor.Models.HMI;
using System;
using System.Windows;
using Torvoto;
namespace FenviDor.GraphicsDesigner.Presentation.Win32.Struct
{
	public static class FontConverter
	{
		/// <summary>
		/// Null throws ArgumentNullException. The brush's pattern and background colours are both
		/// the foreground colour at the block's colour depth.
		/// </summary>
		public static TFont ConvertFrom(TextBlock textBlock)
		{
			if (textBlock == null)
			{
				throw new ArgumentNullException("textBlock");
			}
			TFont result = default(TFont);
			if (textBlock.FontStyle == FontStyles.Italic)
			{
				result._flag |= 1u;
			}
			if (textBlock.FontWeight == FontWeights.Bold)
			{
				result._flag |= 2u;
			}
			// Underline counts only when the decorations equal CustomTextDecorations.Underline, so
			// other decoration sets add no bit.
			if (object.Equals(textBlock.TextDecorations, CustomTextDecorations.Underline))
			{
				result._flag |= 4u;
			}
			// Left adds nothing because an alignment value of 0 means left. Unlisted alignments
			// also leave the bits clear and so read as left.
			switch (textBlock.TextAlignment)
			{
			case TextAlignment.Left:
				result._flag |= 0u;
				break;
			case TextAlignment.Center:
				result._flag |= 16u;
				break;
			case TextAlignment.Right:
				result._flag |= 32u;
				break;
			}
			// The scaling bit is set only when the scale differs from 1.0 beyond AreClose's
			// tolerance.
			if (!textBlock.HorizontalScale.AreClose(1.0))
			{
				result._flag |= 4096u;
			}
			if (ShapeShadow.GetUseShadow(textBlock))
			{
				result._flag |= 8192u;
			}
			if (textBlock.Orientation == FontOrientation.TopToBottom)
			{
				result._flag |= 16384u;
			}
			if (textBlock.IsMonospaced)
			{
				BitHelper.SetBitOn(ref result._flag, 31);
			}
			// Convert.ToUInt16 rounds half to even (10.5 gives 10, 11.5 gives 12) and throws
			// OverflowException for negative values or values above 65535.
			result._size = Convert.ToUInt16(textBlock.FontSize);
			result._brh._flag = 1u;
			result._brh._pat = textBlock.Foreground.ToColor(textBlock.ColorBits, false);
			result._brh._bk = textBlock.Foreground.ToColor(textBlock.ColorBits, false);
			result._rowSpace = Convert.ToUInt16(textBlock.LineSpace);
			result._colSpace = Convert.ToUInt16(textBlock.WordSpace);
			// The scale is stored as a percentage, so 1.25 becomes 125.
			result._sclVal = Convert.ToUInt16(textBlock.HorizontalScale * 100.0);
			result._shd = MediaHelper.GetTShadow(textBlock, textBlock.ColorBits);
			return result;
		}

		/// <summary>
		/// When FontTextBlock is set, everything comes from it except the shadow record and colour
		/// depth, which still come from the TextBlock. The scaling and shadow bits then follow
		/// explicit switches rather than value checks.
		/// </summary>
		public static TFont ConvertFromNew(TextBlock textBlock)
		{
			if (textBlock == null)
			{
				throw new ArgumentNullException("textBlock");
			}
			TFont result = default(TFont);
			if (textBlock.FontTextBlock != null)
			{
				if (textBlock.FontTextBlock.IsItalic)
				{
					result._flag |= 1u;
				}
				if (textBlock.FontTextBlock.IsBold)
				{
					result._flag |= 2u;
				}
				if (textBlock.FontTextBlock.IsUnderline)
				{
					result._flag |= 4u;
				}
				switch (textBlock.FontTextBlock.Alignment)
				{
				case FontAlignment.Left:
					result._flag |= 0u;
					break;
				case FontAlignment.Center:
					result._flag |= 16u;
					break;
				case FontAlignment.Right:
					result._flag |= 32u;
					break;
				default:
					result._flag |= 0u;
					break;
				}
				if (textBlock.FontTextBlock.HorizontalScalingIsEnabled)
				{
					result._flag |= 4096u;
				}
				if (textBlock.FontTextBlock.ShadowEffectIsEnabled)
				{
					result._flag |= 8192u;
				}
				if (textBlock.FontTextBlock.Orientation == FontOrientation.TopToBottom)
				{
					result._flag |= 16384u;
				}
				if (textBlock.FontTextBlock.IsMonospaced)
				{
					BitHelper.SetBitOn(ref result._flag, 31);
				}
				result._size = Convert.ToUInt16(textBlock.FontTextBlock.FontSize);
				result._brh._flag = 1u;
				result._brh._pat = textBlock.FontTextBlock.FontColor.ToColor(textBlock.ColorBits, false);
				result._brh._bk = textBlock.FontTextBlock.FontColor.ToColor(textBlock.ColorBits, false);
				result._rowSpace = Convert.ToUInt16(textBlock.FontTextBlock.LineSpace);
				result._colSpace = Convert.ToUInt16(textBlock.FontTextBlock.WordSpace);
				// HorizontalScaling is passed without the ×100 that the fallback branch applies.
				result._sclVal = Convert.ToUInt16(textBlock.FontTextBlock.HorizontalScaling);
				result._shd = MediaHelper.GetTShadow(textBlock, textBlock.ColorBits);
			}
			else
			{
				if (textBlock.FontStyle == FontStyles.Italic)
				{
					result._flag |= 1u;
				}
				if (textBlock.FontWeight == FontWeights.Bold)
				{
					result._flag |= 2u;
				}
				if (object.Equals(textBlock.TextDecorations, CustomTextDecorations.Underline))
				{
					result._flag |= 4u;
				}
				switch (textBlock.TextAlignment)
				{
				case TextAlignment.Left:
					result._flag |= 0u;
					break;
				case TextAlignment.Center:
					result._flag |= 16u;
					break;
				case TextAlignment.Right:
					result._flag |= 32u;
					break;
				}
				if (!textBlock.HorizontalScale.AreClose(1.0))
				{
					result._flag |= 4096u;
				}
				if (ShapeShadow.GetUseShadow(textBlock))
				{
					result._flag |= 8192u;
				}
				if (textBlock.Orientation == FontOrientation.TopToBottom)
				{
					result._flag |= 16384u;
				}
				if (textBlock.IsMonospaced)
				{
					BitHelper.SetBitOn(ref result._flag, 31);
				}
				result._size = Convert.ToUInt16(textBlock.FontSize);
				result._brh._flag = 1u;
				result._brh._pat = textBlock.Foreground.ToColor(textBlock.ColorBits, false);
				result._brh._bk = textBlock.Foreground.ToColor(textBlock.ColorBits, false);
				result._rowSpace = Convert.ToUInt16(textBlock.LineSpace);
				result._colSpace = Convert.ToUInt16(textBlock.WordSpace);
				result._sclVal = Convert.ToUInt16(textBlock.HorizontalScale * 100.0);
				result._shd = MediaHelper.GetTShadow(textBlock, textBlock.ColorBits);
			}
			return result;
		}

		public static TFont ConvertFrom(FontParameter fontParameter, int colorBits)
		{
			// FontSize goes through RoundToUInt16, while spacing and scaling use Convert.ToUInt16,
			// which throws on negative input.
			TFont result = new TFont
			{
				_id = TextHelper.GetFontId(fontParameter.FontName),
				_size = fontParameter.FontSize.RoundToUInt16(),
				_brh = new TBrush(fontParameter.FontColor, colorBits),
				_sclVal = Convert.ToUInt16(fontParameter.HorizontalScaling),
				_rowSpace = Convert.ToUInt16(fontParameter.LineSpace),
				_colSpace = Convert.ToUInt16(fontParameter.WordSpace),
				_shd = new TShadow(fontParameter.ShadowColor, fontParameter.ShadowOffsetX, fontParameter.ShadowOffsetY, colorBits)
			};
			result._flag |= (uint)(fontParameter.IsItalic ? 1 : 0);
			result._flag |= (uint)((fontParameter.IsBold ? 1 : 0) << 1);
			result._flag |= (uint)((fontParameter.IsUnderline ? 1 : 0) << 2);
			// Centre gives 1 << 4 = 16 and right gives 2 << 4 = 32, the same bits the TextBlock
			// overloads set directly. This overload never sets the orientation or monospace bits.
			result._flag |= FontConverter.GetFontAlignment(fontParameter.Alignment) << 4;
			result._flag |= (uint)((fontParameter.HorizontalScalingIsEnabled ? 1 : 0) << 12);
			result._flag |= (uint)((fontParameter.ShadowEffectIsEnabled ? 1 : 0) << 13);
			return result;
		}

		/// <summary>
		/// Unlike the TextBlock overloads, an unknown alignment throws here instead of falling back
		/// to left.
		/// </summary>
		private static uint GetFontAlignment(FontAlignment fontAlignment)
		{
			switch (fontAlignment)
			{
			case FontAlignment.Left:
				return 0u;
			case FontAlignment.Center:
				return 1u;
			case FontAlignment.Right:
				return 2u;
			default:
				throw new ArgumentOutOfRangeException("未知的字体对齐方式：" + fontAlignment.ToString());
			}
		}
	}
}
