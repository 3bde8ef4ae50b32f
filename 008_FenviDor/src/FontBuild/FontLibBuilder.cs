/*
 * Fills a LibSeg with two font tables: a list of TrueType font ids and names, and a sorted table
 * of picture glyphs. FontLibBuilder holds one FontIdResolver and draws the font list, the image
 * font names with their ids, and the glyph keys from it. For each glyph key it derives a PicFtId
 * from the character, the font's style id, the size and style flags. It then gets the glyph's
 * pixels from the key's own image, from BuildCacheDAL's image cache, or by rendering the character
 * with TextHelper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Imaging;
using FenviDor.Build.Common;
using Torvoto.Annotations;
using FenviDor.Build.Common.Structs;
using FenviDor.DAL;
using FenviDor.GraphicsDesigner.Presentation.Media;

namespace FontBuild
{
	///<summary>
	/// Сборщик фонтов
	///</summary>
	internal class FontLibBuilder
	{
		/// <summary>
		/// The resolver is required, so a null argument fails here at construction rather than
		/// later inside Build.
		/// </summary>
		public FontLibBuilder(FontIdResolver fontService)
		{
			if (fontService == null)
				throw new ArgumentNullException("fontService");
			_fontService = fontService;
		}
		private readonly FontIdResolver _fontService;

		///<summary>
		/// Сформировать библиотеку шрифтов для КП
		///</summary>
		public void Build([NotNull] LibSeg libSeg, [NotNull] BuildContext buildContext)
		{
			if (libSeg == null)
				throw new ArgumentNullException("libSeg");
			if (buildContext == null)
				throw new ArgumentNullException("buildContext");
			// Both segment fields are replaced on every call; the picture table is built first,
			// then the TrueType table.
			libSeg._libPcf = GetImgData_();
			libSeg._libTtf = GetFontData();
		}

		private TtFontPrmLibFrm GetFontData()
		{
			var result = new TtFontPrmLibFrm();
			foreach (var s in _fontService.GetFonts())
			{
				// Each resolver entry supplies the font id, cast to uint, and the font name.
				result.Items.Add(new LibFrmItem<TtFontPrm>((uint) s.Item1, new TtFontPrm {Name = s.Item2}));
			}
			return result;
		}

		private PicFontPrmLibFrmEx GetImgData_()
		{
			var imageFontNameAndIds = _fontService.GetImageFonts().ToList();

			var imageFontKeys = _fontService.GetImageFontKeys().ToList();
			// The key count only sizes the list ahead of filtering.
			var i = imageFontKeys.Count();
			var result = new PicFontPrmLibFrmEx();
			var items = new List<Tuple<PicFtId, PicFontPrm>>(i);
			// Keys that have no image and whose character is a carriage return or line feed are
			// skipped; every other key is kept.
			items.AddRange(
				imageFontKeys.Where(imageFontKey => imageFontKey.Image != null || imageFontKey.Character() != '\r' && imageFontKey.Character() != '\n')
							.Select(imageFontKey => new { imageFontKey, picFtId = GetPicFtId(imageFontKey, GetFontStyleId(imageFontKey, imageFontNameAndIds)) })
							.Select(t => new { t.picFtId, picFontPrm = GetPicFontPrm(t.imageFontKey) })
							.Where(t => t.picFontPrm != null)
							.Select(t => new Tuple<PicFtId, PicFontPrm>(t.picFtId, t.picFontPrm)));
			// Entries are added in PicFtId order, not in the order the resolver returned the keys.
			foreach (var k in items.OrderBy(t => t.Item1))
			{
				result.Items.Add(new LibFrmExItem<PicFontPrm, PicFtId>(k.Item2, k.Item1));
			}
			return result;
		}

		private static ushort GetFontStyleId(FontDescriptor imageFontKey, List<KeyValuePair<string, ushort>> imageFontNameAndIds)
		{
			// Single throws unless exactly one entry matches the key's font name, so a key whose
			// font the resolver does not list once stops the whole build.
			return imageFontNameAndIds.Single(t => t.Key == imageFontKey.FontName()).Value;
		}

		private static PicFtId GetPicFtId(FontDescriptor imageFontKeyItem, ushort fontStyleId)
		{
			var f = new PicFtId
			{
				_ch = imageFontKeyItem.Character(),
				_id = fontStyleId,
				_size = imageFontKeyItem.Size()
			};
			// Flag bits: italic sets 1, bold sets 2, underlined sets 4.
			if (imageFontKeyItem.IsItalic())
				f._flag |= 1;
			if (imageFontKeyItem.IsBold())
				f._flag |= 2;
			if (imageFontKeyItem.IsUnderlined())
				f._flag |= 4;
			// The horizontal scaling is cut to a byte before being written, so a scaling of 300 is
			// stored as 44.
			if (imageFontKeyItem.IsVertical())
				Torvoto.BitHelper.SetBits(ref f._flag, 8, 8, (ushort)(byte)imageFontKeyItem.HorizontalScaling());
			// Bit 7 marks a glyph that came with its own image.
			if (imageFontKeyItem.Image != null)
				Torvoto.BitHelper.SetBitOn(ref f._flag, 7);
			return f;
		}

		private static PicFontPrm GetPicFontPrm(FontDescriptor imageFontKeyItem)
		{
			BitmapSource bimg = null;
			if (imageFontKeyItem.Image != null)
				bimg = (BitmapSource)imageFontKeyItem.Image;

			if (bimg != null)
			{
				// Alpha pixels are read straight from the bitmap; any exception sends the key to
				// the cache lookup and then to rendering.
				try
				{
					var picFontPrm = new PicFontPrm {_flag = 2048u, _wd = (ushort) bimg.PixelWidth, _ht = (ushort) bimg.PixelHeight};
					picFontPrm.Data = ImageHelper.GetAlphaPixels(bimg);
					return picFontPrm;
				}
				catch
				{
					try
					{
						// The cache key joins character, italic, bold, font name and size with
						// dashes, for example "A-False-True-Sans-12".
						var picKeyName = imageFontKeyItem.Character().ToString() + "-" + imageFontKeyItem.IsItalic().ToString() + "-" +
										 imageFontKeyItem.IsBold().ToString() + "-" + imageFontKeyItem.FontName().ToString() + "-" +
										 imageFontKeyItem.Size().ToString();
						if (BuildCacheDAL._imageFontKeysImage.ContainsKey(picKeyName))
						{
							var imageLibData = BuildCacheDAL._imageFontKeysImage[picKeyName];

							var picFontPrm = new PicFontPrm
							{
								_flag = 2048u,
								_wd = imageLibData.WidthImage,
								_ht = imageLibData.HeightImage
							};
							picFontPrm.Data = imageLibData.ByteImage;
							return picFontPrm;
						}
						else
						{

							{
								var picFontPrm = new PicFontPrm { _flag = 2048u };
								var data = TextHelper.GetImageFont(imageFontKeyItem.Character(), imageFontKeyItem.FontName(), imageFontKeyItem.ToWin32Font());
								picFontPrm.Data = data.Data;
								picFontPrm.Infos = data.Infos;
								return picFontPrm;
							}
						}
					}
					catch
					{
						var picFontPrm = new PicFontPrm { _flag = 2048u };
						var data = TextHelper.GetImageFont(imageFontKeyItem.Character(), imageFontKeyItem.FontName(), imageFontKeyItem.ToWin32Font());
						picFontPrm.Data = data.Data;
						picFontPrm.Infos = data.Infos;
						return picFontPrm;
					}
				}
			}
			else
			{
				// Keys without an image are always rendered from the font.
				var picFontPrm = new PicFontPrm { _flag = 2048u };
				var data = TextHelper.GetImageFont(imageFontKeyItem.Character(), imageFontKeyItem.FontName(), imageFontKeyItem.ToWin32Font());
				picFontPrm.Data = data.Data;
				picFontPrm.Infos = data.Infos;
				return picFontPrm;
			}
		}
	}
}
