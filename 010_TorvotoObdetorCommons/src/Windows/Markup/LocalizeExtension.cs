using System.Runtime.ExceptionServices;
using System.Windows.Markup;
using ICSharpCode.Core;
using ICSharpCode.Core.Presentation;

namespace Torvoto.Obdetor.Commons.Windows.Markup
{
	[MarkupExtensionReturnType(typeof(string))]
	public sealed class LocalizeExtension : LanguageDependentExtension
	{
		string key;
		string fallback;

		public bool UsesAccessors { get; set; }

		public LocalizeExtension(string key, string fallback)
		{
			this.key = key;
			this.fallback = fallback;
			this.UsesAccessors = true;
			this.UpdateOnLanguageChange = true;
		}

		public LocalizeExtension(string key)
		{
			this.key = key;
			this.UsesAccessors = true;
			this.UpdateOnLanguageChange = true;
		}

		public LocalizeExtension()
		{
			this.UsesAccessors = true;
			this.UpdateOnLanguageChange = true;
		}

		public string Fallback
		{
			get { return fallback; }
			set { fallback = value; }
		}

		public string Key
		{
			get { return key; }
			set { key = value; }
		}

		/// <summary>
		/// Re-read on every language change, because every constructor sets UpdateOnLanguageChange.
		/// A missing key shows Fallback, otherwise the key itself.
		/// UsesAccessors passes the text through menu label conversion.
		/// </summary>
		public override string Value
		{
			get
			{
				try
				{
					string str = ResourceService.GetString(key);
					if (UsesAccessors) str = MenuService.ConvertLabel(str);
					return str;
				}
				catch (ResourceNotFoundException)
				{
					return fallback ?? key;
				}
			}
		}
	}
}
