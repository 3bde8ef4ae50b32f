/*
 * Wraps one language-id and text pair as a CSLA child item and exposes it as ILocalizedText, with
 * Key as the language id and Value as the text.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Csla;

using FenviDor.Hmi;
using FenviDor.Model;

namespace FenviDor.HMI
{
	/// <summary>
	/// 基于语种标识的语种文本，实现<see cref="ILocalizedText"/>
	/// </summary>
	[Serializable]
	public class LocalizedLanguageTextItem : LocalizedItem<LocalizedLanguageTextItem, string>, ILocalizedText
	{
		int ILocalizedText.LanguageId
		{
			get { return Key; }
		}

		string ILocalizedText.Text
		{
			get { return Value; }
			set { Value = value; }
		}

		public static LocalizedLanguageTextItem FetchAsChild(KeyValuePair<int, string> keyValue)
		{
			return DataPortal.FetchChild<LocalizedLanguageTextItem>(keyValue);
		}

		[Obfuscation]
		private void Child_Fetch(KeyValuePair<int, string> keyValue)
		{
			using (BypassPropertyChecks)
			{
				Key = keyValue.Key;
				Value = keyValue.Value;
			}
		}

		/// <summary>
		/// Builds a new pair from the current Key and Value, the reverse of FetchAsChild.
		/// </summary>
		public KeyValuePair<int, string> SaveTo()
		{
			return new KeyValuePair<int, string>(Key, Value);
		}
	}
}
