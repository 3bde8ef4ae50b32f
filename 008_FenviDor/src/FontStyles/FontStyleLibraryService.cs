/*
 * Holds one font style library and answers lookups against its items by name. SetLibraryData must
 * be called before either lookup, since both read the stored library and scan its FontStyleItems
 * in order.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using FenviDor.Hmi.Models.FontStyleLibrary;

namespace FontStyleMapping
{
	internal class FontStyleLibraryService : FenviDor.Hmi.FontStyleLibrary.IReadonlyFontStyleLibraryService
	{
		private FontStyleLibData fontStyleLibSrc;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetLibraryData([Torvoto.Annotations.NotNullAttribute] FenviDor.Hmi.Models.FontStyleLibrary.FontStyleLibData fontStyleLibData)
		{
			// A null argument is rejected, so once set the stored library is never null.
			fontStyleLibSrc = fontStyleLibData ?? throw new ArgumentNullException("fontStyleLibData");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsFontStyleExsist(string fontStyleName)
		{
			FontStyleLibData libData = fontStyleLibSrc;
			bool exists;

			exists = libData.FontStyleItems.Any(t => t.Name.Equals(fontStyleName));
			return exists;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public FenviDor.Hmi.Font.INewFontInfo GetNewFontDataByFontStyleName(string fontStyleName)
		{
			FontStyleLibData libData = fontStyleLibSrc;
			// The name comparison is case-sensitive and ordinal, and when names repeat the first
			// matching item in the list wins.
			FontStyleItemData item = libData.FontStyleItems.FirstOrDefault(t => t.Name.Equals(fontStyleName));
			if (item == null)
			{
				// A missing style yields null rather than an exception.
				return null;
			}

			return item.Font;
		}

	}

}
