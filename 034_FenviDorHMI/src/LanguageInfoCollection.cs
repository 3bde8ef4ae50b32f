/*
 * Holds the configured languages as a CSLA child list and keeps their duplicate-culture validation
 * current. Any list change, a culture edit on a child, or the list being referenced by a project
 * re-runs CheckCultureInfoRule on every item. One flag suppresses these checks while items are
 * bulk-added during create and fetch. A second flag stops the child change events raised by the
 * checks themselves from starting another round. Lookups and swaps address languages by SN, and
 * persistence maps each item to its own LanguageInfoDto.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Reflection;

using Csla;
using Csla.Core;

using Torvoto.Annotations;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Project;
using FenviDor.Model;
using FenviDor.Models.HMI;

namespace FenviDor.HMI
{
	/// <summary>
	/// 语种信息集合
	/// </summary>
	[Serializable]
	public class LanguageInfoCollection : XmlModelList<LanguageInfoCollection, LanguageInfo>
	{
		#region 工厂方法

		private LanguageInfoCollection()
		{
		}

		/// <summary>
		/// 创建作为子对象的语种信息集合
		/// </summary>
		public static LanguageInfoCollection CreateAsChild()
		{
			return DataPortal.CreateChild<LanguageInfoCollection>();
		}

		/// <summary>
		/// 创建带有一个默认语种的作为子对象的语种信息集合
		/// </summary>
		public static LanguageInfoCollection CreateAsChildWithOneDefaultLanguage()
		{
			return DataPortal.CreateChild<LanguageInfoCollection>(true);
		}

		//bool：gen，是否生成一个默认语种
		[Obfuscation]
		[UsedImplicitly]
		private void Child_Create(bool gen)
		{
			// The suppress flag skips the rule pass for this Add. The default item has SN 1,
			// culture zh-CN and a 16.0 vector font.
			if (gen)
			{
				_suppressCheckLanguageInfoRules = true;

				Add(LanguageInfo.GetLanguageInfo(1, new CultureInfo("zh-CN"), FontInfo.FetchAsChild(
					FontType.Vector, false, FontModel.GetFontName(), 16.0, false,
					false, false, "#FF000000",
					FontAlignment.Center, false, 100, 0,
					0, false, "#FF000000", 0, 0)));

				_suppressCheckLanguageInfoRules = false;
			}
		}

		public static LanguageInfoCollection FetchAsChild(IEnumerable<LanguageInfoDto> languageInfoDtoList)
		{
			return DataPortal.FetchChild<LanguageInfoCollection>(languageInfoDtoList);
		}

		[Obfuscation]
		[UsedImplicitly]
		private void Child_Fetch(IEnumerable<LanguageInfoDto> languageInfoDtoList)
		{
			if (languageInfoDtoList == null)
			{
				throw new ArgumentNullException("languageInfoDtoList");
			}

			// Checks are held off while items are added one by one, because each Add would
			// otherwise re-validate every item loaded so far. No pass runs at the end of the load;
			// validation waits for a later trigger such as OnReferenced.
			_suppressCheckLanguageInfoRules = true;
			foreach (var dto in languageInfoDtoList)
			{
				Add(LanguageInfo.FetchAsChild(dto));
			}
			_suppressCheckLanguageInfoRules = false;
		}

		/// <summary>
		/// True only during CheckLanguageInfoRules, so OnChildChanged ignores the child
		/// notifications that pass causes. It is excluded from serialization and undo, so a
		/// deserialized copy starts at false.
		/// </summary>
		[NotUndoable]
		[NonSerialized]
		private bool _checkingLanguageInfoRules;

		/// <summary>
		/// True while Child_Create or Child_Fetch adds items, which makes OnCollectionChanged skip
		/// the rule pass.
		/// </summary>
		[NotUndoable]
		[NonSerialized]
		private bool _suppressCheckLanguageInfoRules;

		/// <summary>
		/// Appends one new DTO per item, in list order, without clearing the caller's collection.
		/// </summary>
		public void Save(ICollection<LanguageInfoDto> languageInfoDtoList)
		{
			if (languageInfoDtoList == null)
			{
				throw new ArgumentNullException("languageInfoDtoList");
			}

			foreach (var item in this)
			{
				var tempDto = new LanguageInfoDto();
				item.Save(tempDto);
				languageInfoDtoList.Add(tempDto);
			}
		}

		#endregion

		protected override void OnReferenced(IHmiProject projectContext)
		{
			base.OnReferenced(projectContext);
			CheckLanguageInfoRules();
		}

		protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
		{
			// The check runs before the base raises CollectionChanged, so listeners already see
			// re-validated items.
			if (!_suppressCheckLanguageInfoRules)
			{
				CheckLanguageInfoRules();
			}
			base.OnCollectionChanged(e);
		}

		protected override void OnChildChanged(ChildChangedEventArgs e)
		{
			base.OnChildChanged(e);

			// Without this guard, the culture notifications raised by CheckCultureInfoRule would
			// come back here and recurse.
			if (!_checkingLanguageInfoRules)
			{
				if (e.ChildObject != null && e.PropertyChangedArgs != null)
				{
					// An empty property name means all properties changed, and that can include
					// the culture.
					if (e.PropertyChangedArgs.PropertyName == LanguageInfo.CultureInfoProperty.Name
					    || e.PropertyChangedArgs.PropertyName == string.Empty)
					{
						CheckLanguageInfoRules();
					}
				}
			}
		}

		private void CheckLanguageInfoRules()
		{
			_checkingLanguageInfoRules = true;
			foreach (var item in Items)
			{
				item.CheckCultureInfoRule();
			}
			_checkingLanguageInfoRules = false;
		}

		[NotNull]
		public LanguageInfo GetItem(int languageId)
		{
			// When no item has this SN, it throws LanguageConfigItemNotExistsException instead of
			// returning null as TryGetItem does.
			LanguageIdConstraint.CheckLanguageIdArgument(languageId, "languageId");

			var temp = Items.FirstOrDefault(t => t.SN == languageId);
			if (temp == null)
			{
				throw new LanguageConfigItemNotExistsException(languageId);
			}

			return temp;
		}

		public bool ItemExists(int languageId)
		{
			return Items.Any(t => t.SN == languageId);
		}

		public bool TryGetItem(int languageId, out ILanguageConfigItem languageConfigItem)
		{
			LanguageIdConstraint.CheckLanguageIdArgument(languageId, "languageId");

			languageConfigItem = Items.FirstOrDefault(t => t.SN == languageId);
			return (languageConfigItem != null);
		}

		/// <summary>
		/// Both ids must exist, because GetItem throws otherwise. Each item keeps its SN; only the
		/// culture and font move between the two.
		/// </summary>
		public void Swap(int lang1, int lang2)
		{
			LanguageIdConstraint.CheckLanguageIdArgument(lang1, "lang1");
			LanguageIdConstraint.CheckLanguageIdArgument(lang2, "lang2");

			var item1 = this.GetItem(lang1);
			// Both items' values are cloned before either is assigned, so the first assignment
			// cannot overwrite data the second still needs.
			var item1cultureInfo = item1.CultureInfo.Clone() as CultureInfo;
			var item1font = item1.FontInfo.Clone();

			var item2 = this.GetItem(lang2);
			var item2cultureInfo = item2.CultureInfo.Clone() as CultureInfo;
			var item2Font = item2.FontInfo.Clone();

			item1.CultureInfo = item2cultureInfo;
			item1.FontInfo = item2Font;

			item2.CultureInfo = item1cultureInfo;
			item2.FontInfo = item1font;
		}
	}
}
