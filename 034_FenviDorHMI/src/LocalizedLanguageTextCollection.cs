/*
 * Converts between a dictionary that maps language id to text and a CSLA child list of
 * LocalizedLanguageTextItem objects, with one item per entry.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Csla;

using FenviDor.Model;

namespace FenviDor.HMI
{
	/// <summary>
	/// 提供基于语种标识的语种文本集合
	/// </summary>
	[Serializable]
	public class LocalizedLanguageTextCollection : LocalizedItemCollection<LocalizedLanguageTextCollection, LocalizedLanguageTextItem, string>
	{
		private LocalizedLanguageTextCollection()
		{
		}

		public static LocalizedLanguageTextCollection CreateAsChild()
		{
			return DataPortal.CreateChild<LocalizedLanguageTextCollection>();
		}

		public static LocalizedLanguageTextCollection FetchAsChild(Dictionary<int, string> list)
		{
			return DataPortal.FetchChild<LocalizedLanguageTextCollection>(list);
		}

		[Obfuscation]
		private void Child_Fetch(Dictionary<int, string> list)
		{
			if (list == null)
			{
				throw new ArgumentNullException("list");
			}

			// Items are added in the dictionary's enumeration order.
			foreach (var item in list)
			{
				Add(LocalizedLanguageTextItem.FetchAsChild(item));
			}
		}

		public void Save(Dictionary<int, string> list)
		{
			if (list == null)
			{
				throw new ArgumentNullException("list");
			}

			// Dictionary.Add throws ArgumentException when a key is already present, so the target
			// must not already hold any of these keys and no two items may share one.
			foreach (var item in this)
			{
				list.Add(item.Key, item.Value);
			}
		}
	}
}
