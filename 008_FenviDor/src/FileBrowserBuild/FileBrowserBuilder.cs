/*
 * Converts a file-browser model's settings into build structures: per-language fonts, a date
 * format, an extension filter and a list-item offset table. Each method is an extension on
 * FileBrowserNormalModel, checks its arguments for null and shares no state with the others, so
 * they can be called in any order. Fonts need the build context for device colour depth, languages
 * and the font library.
 */
using System;
using System.Text;
using BuildContexts;
using BuildServices;
using Torvoto.Annotations;
using Torvoto.Presentation;
using FenviDor.Build;
using FenviDor.Build.Common.Structs;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components.Parts.FileBrowserPart;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Components.Parts.FileBrowserPart;
using DateSeparator = FenviDor.Hmi.Components.Parts.HelpToolsPart.DateSeparator;

namespace FileBrowserBuild
{
	internal static class FileBrowserBuilder
	{
		public static void BuildFontLists([NotNull] this FileBrowserNormalModel info, [NotNull] TCmpList cmpList, [NotNull] IBuildContext buildContext)
		{
			if (info == null)
			{
				throw new ArgumentNullException("info");
			}
			if (cmpList == null)
			{
				throw new ArgumentNullException("cmpList");
			}
			if (buildContext == null)
			{
				throw new ArgumentNullException("buildContext");
			}
			HmiServiceContainer services = buildContext.Services;
			ILocalDevice localDevice = services.HmiProjectService().GetLocalDevice();
			// Adds one font per configured language, and each font goes into both the column and
			// the title lists, so the two lists grow together.
			for (int languageIndex = 0; languageIndex < services.LanguageService().Languages.Count; languageIndex++)
			{
				TFont font = new TFont();
				FileBrowserFontType fontType = info.FontType;
				// Font types other than vector or bitmap leave the flag and id at their defaults;
				// only the bitmap branch looks up a lattice font id by the default font name.
				if (fontType == FileBrowserFontType.VectorFont)
				{
					font._flag = 256u;
				}
				else if (fontType == FileBrowserFontType.BitmapFont)
				{
					font._flag = 0u;
					font._id = services.DataLibraryService().GetFontId(services.LanguageService().DefaultFontName, FontType.Lattice);
				}
				font._brh._flag = 1u;
				// Pattern and background both come from FontColor, so the brush is a single solid
				// colour.
				font._brh._pat = ColorHelper.ToColor(info.FontColor, localDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel());
				font._brh._bk = ColorHelper.ToColor(info.FontColor, localDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel());
				font._size = (ushort)info.FontSize;
				cmpList.ColumnFonts.Add(font);
				cmpList.TitleFonts.Add(font);
			}
		}

		[NotNull]
		public static TimeFmt BuildTimeFormat([NotNull] this FileBrowserNormalModel obj)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			TimeFmt a = new TimeFmt();
			DateFormat b = obj.DateFormat;
			// The date order is ORed into _flag as code 1, 2 or 3; any other enum value throws.
			switch (b)
			{
			case DateFormat.YYMMDD:
				a._flag |= 1u;
				break;
			case DateFormat.MMDDYY:
				a._flag |= 2u;
				break;
			case DateFormat.DDMMYY:
				a._flag |= 3u;
				break;
			default:
				throw new InvalidOperationException("日期格式类型异常:" + obj.DateFormat.ToString());
			}
			DateSeparator f = obj.DateSeparator;
			// The separator is stored as its ASCII byte, for example Dot becomes 46.
			switch (f)
			{
			case DateSeparator.Slash:
				a._sepChar = (byte)'/';
				break;
			case DateSeparator.Line:
				a._sepChar = (byte)'-';
				break;
			case DateSeparator.Dot:
				a._sepChar = (byte)'.';
				break;
			default:
				throw new InvalidOperationException("分隔符类型异常:" + obj.DateSeparator.ToString());
			}
			a._res = 0;
			return a;
		}

		[NotNull]
		public static FileFilter BuildFileFilter([NotNull] this FileBrowserNormalModel obj)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			FileFilter a = new FileFilter();
			StringBuilder b = new StringBuilder();
			// Each extension is normalised to "*.ext;": "*.csv" and "csv" both give "*.csv;". A
			// bare "*." is too short to strip and yields "*.*.;".
			foreach (FileExtensionNameItemModel f in obj.ExtensionNameCollection)
			{
				b.Append("*.");
				string extensionName = f.ExtensionName;
				if (extensionName.StartsWith("*.") && extensionName.Length > 2)
				{
					string g = extensionName.Remove(0, 2);
					b.Append(g);
				}
				else
				{
					b.Append(extensionName);
				}
				b.Append(";");
			}
			a._flag = 0u;
			// At most the first 256 characters (indices 0 to 255) are copied, each narrowed to a
			// byte; an empty collection leaves _name untouched.
			for (int i = 0; i < b.Length && i <= 255; i++)
			{
				a._name[i] = (byte)b[i];
			}
			return a;
		}

		[NotNull]
		public static ListItmInfOffsTab CreateListItemOffsetTable([NotNull] this FileBrowserNormalModel info, [NotNull] IBuildContext buildContext)
		{
			if (info == null)
			{
				throw new ArgumentNullException("info");
			}
			if (buildContext == null)
			{
				throw new ArgumentNullException("buildContext");
			}
			// The table holds exactly one reference, the single item info built below.
			return new ListItmInfOffsTab()
			{
				References = 
				{
					info.CreateListItemInfo(buildContext)
				}
			};
		}

		[NotNull]
		private static ListItmInf CreateListItemInfo([NotNull] this FileBrowserNormalModel obj, [NotNull] IBuildContext buildContext)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			if (buildContext == null)
			{
				throw new ArgumentNullException("buildContext");
			}
			ListItmInf listItmInf = new ListItmInf();
			// Only bit 0 of _flag is set; the build context plays no part in the result.
			listItmInf._flag = (listItmInf._flag | 1u);
			return listItmInf;
		}
	}
}
