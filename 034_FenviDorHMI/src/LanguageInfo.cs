/*
 * Models one configured language as a CSLA child object made of a serial number, a culture and a
 * font, exposed through the language-config interfaces with SN as the id. A business rule on the
 * culture marks the item invalid when another item in the same parent list has an equal culture
 * but a different SN. The parent collection re-runs that rule through CheckCultureInfoRule.
 * Culture changes also raise notifications for IsValid, Name and SNName, because these depend on
 * the culture. Persistence goes through LanguageInfoDto, which stores the culture only as its
 * LCID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;

using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;

using Torvoto.Annotations;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Locating;

using ICSharpCode.Core;

namespace FenviDor.HMI
{
	/// <summary>
	/// 语种信息
	/// </summary>
	[Serializable]
	public class LanguageInfo : XmlModelBase<LanguageInfo>, ILocationDescriptor, IObservableLanguageConfigItem
	{
		#region 属性及字段

		public static readonly PropertyInfo<int> SNProperty = RegisterProperty<int>(c => c.SN);

		public int SN
		{
			get { return GetProperty(SNProperty); }
			set { SetProperty(SNProperty, value); }
		}

		public static readonly PropertyInfo<CultureInfo> CultureInfoProperty = RegisterProperty<CultureInfo>(c => c.CultureInfo);
		
		public CultureInfo CultureInfo
		{
			get { return GetProperty(CultureInfoProperty); }
			set { SetProperty(CultureInfoProperty, value); }
		}

		public static readonly PropertyInfo<FontInfo> FontInfoProperty = RegisterProperty<FontInfo>(c => c.FontInfo);

		public FontInfo FontInfo
		{
			get { return GetProperty(FontInfoProperty); }
			set { SetProperty(FontInfoProperty, value); }
		}

		#endregion

		/// <summary>
		/// The duplicate-culture rule may change validity whenever the culture changes, so bindings
		/// are told to re-read IsValid.
		/// </summary>
		protected override void PropertyHasChanged(IPropertyInfo property)
		{
			base.PropertyHasChanged(property);
			if (property == CultureInfoProperty)
			{
				OnPropertyChanged("IsValid");
			}
		}

		protected override void AddBusinessRules()
		{
			base.AddBusinessRules();

			BusinessRules.AddRule(new Lambda(
				CultureInfoProperty,
				c =>
					{
						// The rule needs the item itself to reach its siblings, so a target of any
						// other type is treated as an error rather than skipped.
						var li = c.Target as LanguageInfo;
						if (li == null)
						{
							throw new ArgumentNullException("li");
						}

						// An item without a parent list has no siblings to compare against, so it
						// stays valid.
						var list = li.Parent as IList<LanguageInfo>;
						if (list == null)
						{
							return;
						}

						// Items with the same SN are excluded, so an item never matches itself.
						// Example: if SN 1 and SN 2 are both zh-CN, each of them gets the error.
						if (list.Any(x => object.Equals(x.CultureInfo, li.CultureInfo) && x.SN != li.SN))
						{
							c.AddErrorResult(CultureInfoProperty, StringParser.Parse("${res:已定义了相同的语言，请更改为其他语言。}"));
						}
					}));
		}

		/// <summary>
		/// The collection calls this for every item after any change, because adding, removing or
		/// editing one item can change the duplicate result of the others. It re-raises the culture
		/// and IsValid notifications so the error display updates.
		/// </summary>
		internal void CheckCultureInfoRule()
		{
			BusinessRules.CheckRules(CultureInfoProperty);
			OnPropertyChanged(CultureInfoProperty);
			OnPropertyChanged("IsValid");
		}

		protected override void OnPropertyChanged(string propertyName)
		{
			base.OnPropertyChanged(propertyName);

			// Name and SNName are computed from CultureInfo and have no change events of their
			// own, so they are announced here.
			if (propertyName == CultureInfoProperty.Name)
			{
				OnPropertyChanged("Name");
				OnPropertyChanged("SNName");
			}
		}

		public string Name
		{
			get { return CultureInfo.DisplayName; }
		}

		/// <summary>
		/// Example: SN 2 with a display name of French gives "2：French", joined by a full-width
		/// colon.
		/// </summary>
		public string SNName
		{
			get { return string.Format("{0}：{1}", SN, Name); }
		}

		#region 工厂方法

		private LanguageInfo()
		{
		}

		/// <summary>
		/// 创建作为子对象的语种配置信息实例
		/// </summary>
		public static LanguageInfo CreateAsChild()
		{
			return DataPortal.CreateChild<LanguageInfo>();
		}

		/// <summary>
		/// 创建作为子对象的语种配置信息实例
		/// </summary>
		/// <param name="sn">序号</param>
		/// <param name="cultureInfo">地区配置信息</param>
		/// <param name="fontInfo">字体配置信息</param>
		public static LanguageInfo CreateAsChild(int sn, CultureInfo cultureInfo, [NotNull]FontInfo fontInfo)
		{
			if (fontInfo == null)
			{
				throw new ArgumentNullException("fontInfo");
			}

			return DataPortal.CreateChild<LanguageInfo>(sn, cultureInfo, fontInfo);
		}

		[Obfuscation]
		private void Child_Create(int sn, CultureInfo cultureInfo, FontInfo fontInfo)
		{
			using (BypassPropertyChecks)
			{
				SN = sn;
				CultureInfo = cultureInfo;
				FontInfo = fontInfo;
			}
		}

		/// <summary>
		/// 创建作为子对象的语种配置信息实例
		/// </summary>
		public static LanguageInfo GetLanguageInfo(int sn, CultureInfo cultureInfo, FontInfo fontInfo)
		{
			return DataPortal.FetchChild<LanguageInfo>(sn, cultureInfo, fontInfo);
		}

		/// <summary>
		/// Unlike Child_Create, these assignments go through the normal setters without
		/// BypassPropertyChecks, so rules and change notifications run.
		/// </summary>
		[Obfuscation]
		private void Child_Fetch(int sn, CultureInfo cultureInfo, FontInfo fontInfo)
		{
			SN = sn;
			CultureInfo = cultureInfo;
			FontInfo = fontInfo;
		}

		string ILocationDescriptor.Location
		{
			get { return StringParser.Parse("${res:语种明细}"); }
		}

		public static LanguageInfo FetchAsChild(LanguageInfoDto languageInfoDto)
		{
			return DataPortal.FetchChild<LanguageInfo>(languageInfoDto);
		}

		[Obfuscation]
		[UsedImplicitly]
		private void Child_Fetch(LanguageInfoDto languageInfoDto)
		{
			if (languageInfoDto == null)
			{
				throw new ArgumentNullException("languageInfoDto");
			}

			using (BypassPropertyChecks)
			{
				SN = languageInfoDto.SN;
				// An LCID that the system does not recognise falls back to LCID 1033 instead of
				// failing the whole load.
				try
				{
					CultureInfo = new CultureInfo(languageInfoDto.Lcid);
				}
				catch (CultureNotFoundException)
				{
					CultureInfo = new CultureInfo(1033);
				}
				// A DTO without font data leaves FontInfo unset rather than creating a default
				// font.
				if (languageInfoDto.FontInfo != null)
				{
					FontInfo = FontInfo.FetchAsChild(languageInfoDto.FontInfo);
				}
			}
		}

		public void Save(LanguageInfoDto languageInfoDto)
		{
			if (languageInfoDto == null)
			{
				throw new ArgumentNullException("languageInfoDto");
			}

			languageInfoDto.SN = SN;
			// Only the numeric LCID is stored, so the culture round-trips through that id alone.
			languageInfoDto.Lcid = CultureInfo.LCID;

			if (FontInfo != null)
			{
				// An existing font DTO is reused and filled in place; a new one is created only
				// when it is missing.
				if (languageInfoDto.FontInfo == null)
				{
					languageInfoDto.FontInfo = new FontInfoDto();
				}

				FontInfo.Save(languageInfoDto.FontInfo);
			}
		}

		#endregion

		/// <summary>
		/// The explicit interface members map the config-item view onto this object: Id is the SN,
		/// and every font view returns the same FontInfo instance.
		/// </summary>
		int IReadonlyLanguageConfigItem.Id
		{
			get { return SN; }
		}

		CultureInfo IReadonlyLanguageConfigItem.Culture
		{
			get { return CultureInfo; }
		}

		Hmi.Font.IFontInfo ILanguageConfigItem.Font
		{
			get { return FontInfo; }
		}

		Hmi.Font.IReadonlyFont IReadonlyLanguageConfigItem.Font
		{
			get { return FontInfo; }
		}

		Hmi.Font.IEditableFontInfo ILanguageConfigItem.EditableFont
		{
			get { return FontInfo; }
		}

		/// <summary>
		/// LoadProperty sets the culture without running the duplicate rule or raising change
		/// events.
		/// </summary>
		internal void LoadCultureInfo(CultureInfo cultureInfo)
		{
			LoadProperty(CultureInfoProperty, cultureInfo);
		}
	}
}
