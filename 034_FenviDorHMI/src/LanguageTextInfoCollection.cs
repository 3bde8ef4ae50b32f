/*
 * Keeps the per-language texts as a CSLA child list, loaded from and saved to LanguageTextInfoDto
 * objects in list order. Lookup by language SN returns null when no entry exists. Swap exchanges
 * the texts of two languages and creates the missing entry when one side has none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Csla;
using Torvoto.Annotations;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Model;

namespace FenviDor.HMI
{
	/// <summary>
	/// 语种文本信息集合
	/// </summary>
	[Serializable]
	public class LanguageTextInfoCollection : XmlModelList<LanguageTextInfoCollection, LanguageTextInfo>
	{
		#region 工厂方法

		/// <summary>
		/// 创建作为子对象的语种文本信息列表实例
		/// </summary>
		public static LanguageTextInfoCollection CreateAsChild()
		{
			return DataPortal.CreateChild<LanguageTextInfoCollection>();
		}

		public static LanguageTextInfoCollection FetchAsChild(IEnumerable<LanguageTextInfoDto> languageTextInfoDtoList)
		{
			return DataPortal.FetchChild<LanguageTextInfoCollection>(languageTextInfoDtoList);
		}

		[Obfuscation]
		private void Child_Fetch(IEnumerable<LanguageTextInfoDto> languageTextInfoDtoList)
		{
			if (languageTextInfoDtoList == null)
			{
				throw new ArgumentNullException("languageTextInfoDtoList");
			}

			foreach (var dto in languageTextInfoDtoList)
			{
				Add(LanguageTextInfo.FetchAsChild(dto));
			}
		}

		/// <summary>
		/// Appends one new DTO per item without clearing the caller's collection.
		/// </summary>
		public void Save(ICollection<LanguageTextInfoDto> languageTextInfoDtoList)
		{
			if (languageTextInfoDtoList == null)
			{
				throw new ArgumentNullException("languageTextInfoDtoList");
			}

			foreach (var item in this)
			{
				var tempDto = new LanguageTextInfoDto();
				item.Save(tempDto);
				languageTextInfoDtoList.Add(tempDto);
			}
		}

		#endregion

		[CanBeNull]
		public LanguageTextInfo TryGetLanguageTextById(int languageId)
		{
			//如果没有指定序号的文本信息则返回null
			return Items.FirstOrDefault(t => t.LanguageSN == languageId);
		}

		public void Swap(int lang1, int lang2)
		{
			LanguageIdConstraint.CheckLanguageIdArgument(lang1, "lang1");
			LanguageIdConstraint.CheckLanguageIdArgument(lang2, "lang2");

			// A language with no entry counts as empty text, so swapping with it moves the text
			// across and leaves an empty string behind.
			var item1 = TryGetLanguageTextById(lang1);
			string text1 = string.Empty;
			if (item1 != null)
			{
				text1 = item1.LanguageText;
			}

			var item2 = TryGetLanguageTextById(lang2);
			string text2 = string.Empty;
			if (item2 != null)
			{
				text2 = item2.LanguageText;
			}

			if (item1 != null)
			{
				item1.LanguageText = text2;
			}
			else
			{
				// Example: lang1 = 3 with no entry in a two-item list inserts at index 2, the end,
				// while lang1 = 1 inserts at index 0.
				var item = LanguageTextInfo.CreateAsChild();
				item.LanguageSN = lang1;
				item.LanguageText = text2;
				// Inserts at position SN-1, which assumes the entries before it are in SN order.
				// An index past Count is placed at the end.
				Insert(Math.Min(lang1 - 1, Count), item);
			}

			// This runs after any insert made for lang1, so Count may already include that new
			// entry.
			if (item2 != null)
			{
				item2.LanguageText = text1;
			}
			else
			{
				var item = LanguageTextInfo.CreateAsChild();
				item.LanguageSN = lang2;
				item.LanguageText = text1;
				Insert(Math.Min(lang2 - 1, Count), item);
			}
		}
	}
}
