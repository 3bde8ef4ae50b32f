/*
 * Fills a library segment with two font tables drawn from the resource service: a picture-font
 * table of per-glyph pixel data and a TrueType table of id and name entries. For the picture
 * table, each device entry is filtered, given a key that packs its character, font id, size and
 * style flags, and turned into pixel data. That data comes from the entry's own bitmap, a build
 * cache, or rendering the character. The results are sorted by key before being added. Font ids
 * come from matching an entry's font name against the service's name and id pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Imaging;
using Torvoto.Annotations;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.DAL;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Functions;
using BuildContexts;
using GlyphTypefaces;
using HmiResources;

namespace BuildFonts
{
	internal class FontLibBuilder
	{
		private readonly IHmiResourceService _fontService;

		public FontLibBuilder(IHmiResourceService fontService)
		{
			if (fontService == null)
			{
				throw new ArgumentNullException("fontService");
			}
			_fontService = fontService;
		}

		private TtFontPrmLibFrm BuildTtFontLib()
		{
			TtFontPrmLibFrm ttFontPrmLibFrm = new TtFontPrmLibFrm();
			// Each entry pairs an id with a font name; the id becomes the item key and only the
			// name is stored in the parameter record.
			IEnumerator<Tuple<ushort, string>> enumerator = _fontService.GetFontEntries().GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					Tuple<ushort, string> current = enumerator.Current;
					ttFontPrmLibFrm.Items.Add(new LibFrmItem<TtFontPrm>(current.Item1, new TtFontPrm
					{
						Name = current.Item2
					}));
				}
			}
			finally
			{
				if (enumerator != null)
				{
					enumerator.Dispose();
				}
			}
			return ttFontPrmLibFrm;
		}

		private PicFontPrmLibFrmEx BuildPicFontLib()
		{
			// The name and id pairs are read into a list once, so every glyph lookup scans this
			// same list.
			List<KeyValuePair<string, ushort>> imageFontNameAndIds = Enumerable.ToList<KeyValuePair<string, ushort>>(_fontService.GetNameIdPairs());
			List<FontDescriptor> list = _fontService.GetDeviceEntries().ToList<FontDescriptor>();
			int num = list.Count<FontDescriptor>();
			PicFontPrmLibFrmEx picFontPrmLibFrmEx = new PicFontPrmLibFrmEx();
			// The count is only a capacity hint, since filtering can drop entries.
			List<Tuple<PicFtId, PicFontPrm>> glyphs = new List<Tuple<PicFtId, PicFontPrm>>(num);
			// An entry is kept if it has an image, or else if its character is neither carriage
			// return nor line feed, so a line break backed by an image still passes. Entries whose
			// parameters come back null are also dropped.
			glyphs.AddRange(from a in (from FontDescriptor imageFontKey in list
				where imageFontKey.Image != null || imageFontKey.Character != '\r' && imageFontKey.Character != '\n'
				select new { imageFontKey, picFtId = FontLibBuilder.CreatePicFtId(imageFontKey, FontLibBuilder.GetImageFontId(imageFontKey, imageFontNameAndIds)) }).Select(k => new { rs = k, picFontPrm = FontLibBuilder.CreatePicFontPrm(k.imageFontKey) })
				where a.picFontPrm != null
				select new Tuple<PicFtId, PicFontPrm>(a.rs.picFtId, a.picFontPrm));
			// Sorting by key makes the item order independent of the order the service returns
			// entries in.
			using (IEnumerator<Tuple<PicFtId, PicFontPrm>> enumerator = glyphs.OrderBy(t => t.Item1).GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					Tuple<PicFtId, PicFontPrm> current = enumerator.Current;
					picFontPrmLibFrmEx.Items.Add(new LibFrmExItem<PicFontPrm, PicFtId>(current.Item2, current.Item1));
				}
			}
			return picFontPrmLibFrmEx;
		}

		private static ushort GetImageFontId(FontDescriptor imageFontKey, List<KeyValuePair<string, ushort>> imageFontNameAndIds)
		{
			// Single throws when the font name matches no pair or several, which aborts the whole
			// picture-font build.
			return imageFontNameAndIds.Single(t => t.Key == imageFontKey.FontName).Value;
		}

		private static PicFtId CreatePicFtId(FontDescriptor imageFontKey, ushort id)
		{
			PicFtId result = new PicFtId
			{
				_ch = imageFontKey.Character,
				_id = id,
				_size = imageFontKey.Size
			};
			// Italic, bold and underline set bits 1, 2 and 4, so a bold italic glyph gets 3 before
			// the remaining flags are applied.
			if (imageFontKey.IsItalic)
			{
				result._flag |= 1;
			}
			if (imageFontKey.IsBold)
			{
				result._flag |= 2;
			}
			if (imageFontKey.IsUnderlined)
			{
				result._flag |= 4;
			}
			if (imageFontKey.IsVertical)
			{
				Torvoto.BitHelper.SetBits(ref result._flag, 8, 8, (byte)imageFontKey.HorizontalScaling);
			}
			if (imageFontKey.Image != null)
			{
				Torvoto.BitHelper.SetBitOn(ref result._flag, 7);
			}
			return result;
		}

		private static PicFontPrm CreatePicFontPrm(FontDescriptor imageFontKey)
		{
			BitmapSource bitmapSource = imageFontKey.Image;
			// Without a bitmap the character is rendered from its font, and this path fills Infos
			// instead of width and height.
			if (bitmapSource == null)
			{
				PicFontPrm picFontPrm = new PicFontPrm
				{
					_flag = 2048u
				};
				ImageFontData imageFontData = TextHelper.GetImageFont(imageFontKey.Character, imageFontKey.FontName, imageFontKey.ToNativeFont());
				picFontPrm.Data = imageFontData.Data;
				picFontPrm.Infos = imageFontData.Infos;
				return picFontPrm;
			}
			try
			{
				PicFontPrm picFontPrm = new PicFontPrm
				{
					_flag = 2048u,
					_wd = (ushort)bitmapSource.PixelWidth,
					_ht = (ushort)bitmapSource.PixelHeight
				};
				picFontPrm.Data = ImageHelper.GetAlphaPixels(bitmapSource);
				return picFontPrm;
			}
			catch
			{
				try
				{
					// If reading the bitmap fails, a cache is tried with a key such as
					// "A-False-True-Sans-12" for a bold, non-italic "A" in font Sans at size 12.
					string text = imageFontKey.Character.ToString() + "-" + imageFontKey.IsItalic.ToString() + "-" + imageFontKey.IsBold.ToString() + "-" + imageFontKey.FontName + "-" + imageFontKey.Size.ToString();
					if (BuildCacheDAL._imageFontKeysImage.ContainsKey(text))
					{
						ImageLibData imageLibData = BuildCacheDAL._imageFontKeysImage[text];
						PicFontPrm cachedPicFontPrm = new PicFontPrm
						{
							_flag = 2048u,
							_wd = imageLibData.WidthImage,
							_ht = imageLibData.HeightImage
						};
						cachedPicFontPrm.Data = imageLibData.ByteImage;
						return cachedPicFontPrm;
					}
					PicFontPrm picFontPrm = new PicFontPrm
					{
						_flag = 2048u
					};
					ImageFontData imageFontData = TextHelper.GetImageFont(imageFontKey.Character, imageFontKey.FontName, imageFontKey.ToNativeFont());
					picFontPrm.Data = imageFontData.Data;
					picFontPrm.Infos = imageFontData.Infos;
					return picFontPrm;
				}
				catch
				{
					// If the cache step itself throws, the glyph is rendered from its character as
					// the last resort.
					PicFontPrm picFontPrm = new PicFontPrm
					{
						_flag = 2048u
					};
					ImageFontData imageFontData = TextHelper.GetImageFont(imageFontKey.Character, imageFontKey.FontName, imageFontKey.ToNativeFont());
					picFontPrm.Data = imageFontData.Data;
					picFontPrm.Infos = imageFontData.Infos;
					return picFontPrm;
				}
			}
		}

		public void Build([NotNull] LibSeg libSeg, [NotNull] IBuildContext buildContext)
		{
			if (libSeg == null)
			{
				throw new ArgumentNullException("libSeg");
			}
			if (buildContext == null)
			{
				throw new ArgumentNullException("buildContext");
			}
			libSeg._libPcf = BuildPicFontLib();
			libSeg._libTtf = BuildTtFontLib();
		}
	}
}
