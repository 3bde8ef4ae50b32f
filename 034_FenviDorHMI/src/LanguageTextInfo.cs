/*
 * Holds one text in one language, keyed by the language's SN, as a CSLA child object. It also acts
 * as an ILocalizedText, with LanguageId mapped to LanguageSN and Text mapped to LanguageText. It
 * loads from and saves to a LanguageTextInfoDto. Every LanguageText change also raises a Text
 * change, so bindings that use the interface name refresh.
 */
using System;
using System.Reflection;

using Csla;
using Csla.Core;

using FenviDor.Hmi;
using FenviDor.Locating;
using FenviDor.Model;

using ICSharpCode.Core;

namespace FenviDor.HMI
{
	/// <summary>
	/// 语种文本信息
	/// </summary>
	[Serializable]
	public class LanguageTextInfo : XmlModelBase<LanguageTextInfo>, ILocationDescriptor, ILocalizedText
	{
		#region 属性及字段

		public static readonly PropertyInfo<int> LanguageSNProperty = RegisterProperty<int>(c => c.LanguageSN);

		public int LanguageSN
		{
			get { return GetProperty(LanguageSNProperty); }
			set { SetProperty(LanguageSNProperty, value); }
		}

		public static readonly PropertyInfo<string> LanguageTextProperty = RegisterProperty<string>(c => c.LanguageText);

		public string LanguageText
		{
			get { return GetProperty(LanguageTextProperty); }
			set { SetProperty(LanguageTextProperty, value); }
		}

		#endregion

		string ILocationDescriptor.Location
		{
			get { return StringParser.Parse("${res:多语种文本}"); }
		}

		int ILocalizedText.LanguageId
		{
			get { return LanguageSN; }
		}

		string ILocalizedText.Text
		{
			get { return LanguageText; }
			// Writes go through the LanguageText setter, so rule checks and both change
			// notifications still happen.
			set { LanguageText = value; }
		}

		protected override void PropertyHasChanged(IPropertyInfo property)
		{
			base.PropertyHasChanged(property);
			if (property == LanguageTextProperty)
			{
				OnPropertyChanged("Text");
			}
		}

		#region 工厂方法

		private LanguageTextInfo()
		{
		}

		/// <summary>
		/// 创建作为子对象的语种文本信息实例
		/// </summary>
		public static LanguageTextInfo CreateAsChild()
		{
			return DataPortal.CreateChild<LanguageTextInfo>();
		}

		public static LanguageTextInfo FetchAsChild(LanguageTextInfoDto languageTextInfoDto)
		{
			return DataPortal.FetchChild<LanguageTextInfo>(languageTextInfoDto);
		}

		[Obfuscation]
		private void Child_Fetch(LanguageTextInfoDto languageTextInfoDto)
		{
			if (languageTextInfoDto == null)
			{
				throw new ArgumentNullException("languageTextInfoDto");
			}

			// BypassPropertyChecks lets the stored values load without authorization or rule
			// checks.
			using (BypassPropertyChecks)
			{
				LanguageSN = languageTextInfoDto.LanguageSN;
				LanguageText = languageTextInfoDto.LanguageText;
			}
		}

		/// <summary>
		/// Overwrites both fields of the DTO and returns nothing, leaving ownership of the DTO with
		/// the caller.
		/// </summary>
		public void Save(LanguageTextInfoDto languageTextInfoDto)
		{
			if (languageTextInfoDto == null)
			{
				throw new ArgumentNullException("languageTextInfoDto");
			}

			languageTextInfoDto.LanguageSN = LanguageSN;
			languageTextInfoDto.LanguageText = LanguageText;
		}

		#endregion
	}
}
