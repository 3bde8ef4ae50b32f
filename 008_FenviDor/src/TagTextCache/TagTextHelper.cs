/*
 * Turns the tag-text settings of a switch part into build output. One path yields font-and-string
 * pairs for every state. The other builds the per-state Text structure, holding one font and one
 * text parameter per configured language plus a TStr. Each public entry point branches on
 * IsLanguageIndependent. Independent tags go through EffectiveTextManager and TextBuildHelper.
 * Dependent tags walk the language service's languages and pick each language's font and position
 * from the state's language texts. Four static dictionaries hold lookups across calls, keyed by a
 * caller-supplied node string. They are consulted only while CacheEnabled is true and that string
 * is non-empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Text;
using FenviDor.Hmi.TextLibrary;
using AnimationScrollMapping;
using BuildContexts;
using DeviceHosting;
using FontRecords;
using FontItems;
using TextBuild;
using Alignment;

namespace TagTextCache
{
	internal static class TagTextHelper
	{
		/// <summary>
		/// Keyed "nodeInfo=TextLibId=stateID". Maps to the state found for that id; a null result
		/// is stored too, so later hits return null without searching again.
		/// </summary>
		public static Dictionary<string, ITagStateModel> StateCache = new Dictionary<string, ITagStateModel>();

		/// <summary>
		/// Shares the same key text as StateCache and keeps the TStr built for that node, library
		/// id and state.
		/// </summary>
		public static Dictionary<string, FenviDor.Build.Common.Structs.TStr> StrCache = new Dictionary<string, FenviDor.Build.Common.Structs.TStr>();

		/// <summary>
		/// Keyed like StateCache plus "=languageId". Holds the state's language text for one
		/// language, or null when the state has none for it.
		/// </summary>
		public static Dictionary<string, ITagLanguageTextModel> LanguageTextCache = new Dictionary<string, ITagLanguageTextModel>();

		/// <summary>
		/// Keyed by the raw cacheKey given to GetTexts. It stores the returned sequence itself, so
		/// deferred queries from the independent and library paths are run again each time a caller
		/// enumerates the cached value.
		/// </summary>
		public static Dictionary<string, IEnumerable<FontText>> ResultCache = new Dictionary<string, IEnumerable<FontText>>();

		/// <summary>
		/// Starts false, so no dictionary is read or written until a caller sets this flag.
		/// </summary>
		public static bool CacheEnabled = false;

		/// <summary>
		/// Picks the language-independent or language-dependent path. When caching applies, the
		/// first result per key is kept and returned for every later call with that key, whatever
		/// tagProperty or buildContext is passed then.
		/// </summary>
		public static IEnumerable<FontText> GetTexts(this object tagProperty, object buildContext, string cacheKey = null)
		{
			string text = cacheKey;
			IEnumerable<FontText> result;
			if (!string.IsNullOrEmpty(cacheKey) && TagTextHelper.CacheEnabled)
			{
				if (TagTextHelper.ResultCache.ContainsKey(text))
				{
					result = TagTextHelper.ResultCache[text];
				}
				else
				{
					result = (((ITagPropertyModel)tagProperty).IsLanguageIndependent ? tagProperty.GetLanguageIndependentTexts(buildContext) : tagProperty.GetLanguageDependentTexts(buildContext));
					TagTextHelper.ResultCache.Add(text, result);
				}
			}
			else if (((ITagPropertyModel)tagProperty).IsLanguageIndependent)
			{
				result = tagProperty.GetLanguageIndependentTexts(buildContext);
			}
			else
			{
				result = tagProperty.GetLanguageDependentTexts(buildContext);
			}
			return result;
		}

		/// <summary>
		/// Produces a list in state order. For each state it appends either the library texts, one
		/// per language with text, or the state's own language texts. A NameText source adds
		/// nothing for any state, so it yields an empty list.
		/// </summary>
		private static IEnumerable<FontText> GetLanguageDependentTexts(this object tagProperty, object buildContext)
		{
			List<FontText> list = new List<FontText>();
			foreach (ITagStateModel tagStateModel in ((ITagPropertyModel)tagProperty).TagStateInfos)
			{
				switch (((ITagPropertyModel)tagProperty).TagTextSourceUsingType)
				{
				case TagTextSourceUsingType.ReferenceTextLibrary:
					list.AddRange(TagTextHelper.GetLibraryTexts(((ITagPropertyModel)tagProperty).TextLibId, buildContext, tagStateModel));
					break;
				case TagTextSourceUsingType.LanguageText:
					list.AddRange(TagTextHelper.GetLanguageTexts(tagStateModel.LanguageTextInfos));
					break;
				}
			}
			return list;
		}

		/// <summary>
		/// Each state becomes one FontText taken from the effective text model built for that state
		/// id. The query is lazy, so the models are created only when it is enumerated.
		/// </summary>
		private static IEnumerable<FontText> GetLanguageIndependentTexts(this object tagProperty, object buildContext)
		{
			ITagPropertyModel info = (ITagPropertyModel)tagProperty;
			BuildContext context = (BuildContext)buildContext;
			return info.TagStateInfos
				.Select(tagStateInfo => TagTextHelper.CreateTextModel(info, tagStateInfo.Id, context))
				.Select(text => new FontText((IReadonlyFont)text.Font, (string)text.Text));
		}

		/// <summary>
		/// Keeps the state's language texts in their own order, one FontText each, with no
		/// filtering of empty strings.
		/// </summary>
		private static IEnumerable<FontText> GetLanguageTexts(IEnumerable<ITagLanguageTextModel> languageTexts)
		{
			return from tagLanguageText in languageTexts
			select new FontText((IReadonlyFont)tagLanguageText.FontInfo, (string)tagLanguageText.LanguageText);
		}

		/// <summary>
		/// An iterator, so services are resolved only when enumeration starts. Languages whose
		/// library text is null or empty are skipped. SingleOrDefault throws if a state has two
		/// language texts with the same language id.
		/// </summary>
		private static IEnumerable<FontText> GetLibraryTexts(Guid textLibId, object buildContext, object tagState)
		{
			StudioServiceContainer services = TagTextHelper.GetServices(buildContext);
			ITagStateModel tagStateInfo = (ITagStateModel)tagState;
			IReadonlyLanguageConfigService languageService = (IReadonlyLanguageConfigService)services.GetLanguageServiceInstance();
			foreach (IReadonlyLanguageConfigItem item in (IEnumerable<IReadonlyLanguageConfigItem>)languageService.Languages)
			{
				ITagLanguageTextModel languageText = tagStateInfo.LanguageTextInfos.SingleOrDefault(t => t.LanguageSN == item.Id);
				string text = (string)TextLibraryExtensions.TryGetText((IReadonlyTextLibraryService)services.GetTextLibService(), textLibId, tagStateInfo.Id, item.Id);
				if (string.IsNullOrEmpty(text))
				{
					continue;
				}
				if (languageText != null)
				{
					yield return new FontText((IReadonlyFont)languageText.FontInfo, text);
				}
				else
				{
					yield return new FontText((IReadonlyFont)item.Font, text);
				}
			}
		}

		/// <summary>
		/// Returns scroll information only for library or language-text sources with animation
		/// switched on. NameText sources and unanimated properties get null.
		/// </summary>
		public static FenviDor.Build.Common.Structs.ScrollInf GetScrollInfo(this object tagProperty)
		{
			ITagPropertyModel property = (ITagPropertyModel)tagProperty;
			TagTextSourceUsingType sourceType = property.TagTextSourceUsingType;
			if ((sourceType == TagTextSourceUsingType.ReferenceTextLibrary || sourceType == TagTextSourceUsingType.LanguageText) && ((IReadonlyGraphicsAnimation)property.GraphicsAnimation).IsUsedAnimation)
			{
				return (FenviDor.Build.Common.Structs.ScrollInf)AnimationScrollBuilder.CreateScrollInfo(property.GraphicsAnimation);
			}
			return null;
		}

		/// <summary>
		/// nodeInfo only enables caching on the localized path. The independent path ignores it and
		/// never touches the caches.
		/// </summary>
		public static FenviDor.Build.Common.Structs.Text GetText(this object tagProperty, int stateID, object buildContext, string nodeInfo = null)
		{
			FenviDor.Build.Common.Structs.Text result;
			if (((ITagPropertyModel)tagProperty).IsLanguageIndependent)
			{
				result = tagProperty.BuildIndependentText(stateID, buildContext);
			}
			else
			{
				result = tagProperty.BuildLocalizedText(stateID, buildContext, nodeInfo);
			}
			return result;
		}

		private static FenviDor.Build.Common.Structs.Text BuildLocalizedText(this object tagProperty, int stateID, object buildContext, object nodeInfo)
		{
			ITagPropertyModel property = (ITagPropertyModel)tagProperty;
			FenviDor.Build.Common.Structs.Text result = new FenviDor.Build.Common.Structs.Text();
			// Example: nodeInfo "N1", state 3 gives "N1=<TextLibId>=3". The same key serves both
			// StateCache and StrCache.
			string text = string.Concat((string)nodeInfo, "=", property.TextLibId.ToString(), "=", stateID.ToString());
			bool useCache = !string.IsNullOrEmpty((string)nodeInfo) && TagTextHelper.CacheEnabled;
			ITagStateModel tagState;
			if (useCache)
			{
				if (TagTextHelper.StateCache.ContainsKey(text))
				{
					tagState = TagTextHelper.StateCache[text];
				}
				else
				{
					tagState = property.TagStateInfos.FirstOrDefault(t => t.Id == stateID);
					TagTextHelper.StateCache.Add(text, tagState);
				}
			}
			else
			{
				tagState = property.TagStateInfos.FirstOrDefault(t => t.Id == stateID);
			}
			// With no matching state, Fonts and TxtPrms stay empty. _str is still filled below,
			// with tagState passed as null.
			if (tagState != null)
			{
				IReadonlyLanguageConfigService languageService = (IReadonlyLanguageConfigService)TagTextHelper.GetServices(buildContext).GetLanguageServiceInstance();
				// Calls AppendTextPart once per configured language, in service order. This keeps
				// Fonts and TxtPrms index-aligned with the language list and with each other.
				foreach (IReadonlyLanguageConfigItem item in (IEnumerable<IReadonlyLanguageConfigItem>)languageService.Languages)
				{
					TagTextHelper.AppendTextPart(tagProperty, buildContext, result, item, tagState, nodeInfo);
				}
			}
			if (!string.IsNullOrEmpty((string)nodeInfo) && TagTextHelper.CacheEnabled)
			{
				if (TagTextHelper.StrCache.ContainsKey(text))
				{
					result._str = TagTextHelper.StrCache[text];
				}
				else
				{
					FenviDor.Build.Common.Structs.TStr str = tagProperty.GetTStrValue(stateID, buildContext, tagState);
					result._str = str;
					TagTextHelper.StrCache.Add(text, str);
				}
			}
			else
			{
				result._str = tagProperty.GetTStrValue(stateID, buildContext, tagState);
			}
			return result;
		}

		private static FenviDor.Build.Common.Structs.Text BuildIndependentText(this object tagProperty, int stateID, object buildContext)
		{
			// The null third argument is passed through unchanged to TextBuildHelper.BuildText.
			return TextBuildHelper.BuildText(tagProperty.CreateTextModel(stateID, buildContext), (BuildContext)buildContext, null);
		}

		/// <summary>
		/// The adapter exposes the tag property and state as a text model. EffectiveTextManager
		/// then resolves it against the language and text-library services; the 1 is passed as is.
		/// </summary>
		[NotNull]
		private static IReadonlyText CreateTextModel(this object tagProperty, int stateID, object buildContext)
		{
			StudioServiceContainer services = TagTextHelper.GetServices(buildContext);
			return (IReadonlyText)EffectiveTextManager.GetReadonlyText((IReadonlyTextModel)new TagWritableTextModelAdapter((ITagPropertyModel)tagProperty, stateID), 1, (IReadonlyLanguageConfigService)services.GetLanguageServiceInstance(), (IReadonlyTextLibraryService)services.GetTextLibService());
		}

		private static void AppendTextPart(object tagProperty, object buildContext, object text, object language, object tagState, object nodeInfo)
		{
			ITagPropertyModel property = (ITagPropertyModel)tagProperty;
			FenviDor.Build.Common.Structs.Text buildText = (FenviDor.Build.Common.Structs.Text)text;
			IReadonlyLanguageConfigItem languageInfo = (IReadonlyLanguageConfigItem)language;
			ITagStateModel state = (ITagStateModel)tagState;
			// Extends the localized-text key with the language id, e.g. "N1=<TextLibId>=3=2" for
			// language 2, so each language is cached separately.
			string key = string.Concat((string)nodeInfo, "=", property.TextLibId.ToString(), "=", state.Id.ToString(), "=", languageInfo.Id.ToString());
			ITagLanguageTextModel tagLanguageTextModel;
			if (!string.IsNullOrEmpty((string)nodeInfo) && TagTextHelper.CacheEnabled)
			{
				if (TagTextHelper.LanguageTextCache.ContainsKey(key))
				{
					tagLanguageTextModel = TagTextHelper.LanguageTextCache[key];
				}
				else
				{
					tagLanguageTextModel = state.LanguageTextInfos.FirstOrDefault(t => t.LanguageSN == languageInfo.Id);
					TagTextHelper.LanguageTextCache.Add(key, tagLanguageTextModel);
				}
			}
			else
			{
				tagLanguageTextModel = state.LanguageTextInfos.FirstOrDefault(t => t.LanguageSN == languageInfo.Id);
			}
			// The state's own font for this language wins. Otherwise the language's default font
			// is used. Either way, exactly one font is added per call.
			buildText.Fonts.Add((FenviDor.Build.Common.Structs.TFont)((tagLanguageTextModel != null) ? ReadonlyFontMapper.ToBuildFont(tagLanguageTextModel.FontInfo, buildContext) : ReadonlyFontMapper.ToBuildFont(languageInfo.Font, buildContext)));
			// With per-language positioning, each language text gives its own parameters, falling
			// back to a default when the state has none for this language. Otherwise every
			// language shares the property-wide alignment from CreateTxtPrm.
			if (property.IsAllowSettingDifferentPosition)
			{
				buildText.TxtPrms.Add((tagLanguageTextModel == null) ? (FenviDor.Build.Common.Structs.TxtPrm)TagTextBuilder.CreateDefaultTagText() : (FenviDor.Build.Common.Structs.TxtPrm)TagTextBuilder.BuildTagText(tagLanguageTextModel));
			}
			else
			{
				buildText.TxtPrms.Add(tagProperty.CreateTxtPrm());
			}
		}

		/// <summary>
		/// Builds one text parameter from the property-level alignment. Horizontal and vertical
		/// choices are OR-ed into separate bits of _flag. For example, central/central gives 256 |
		/// 4096 = 4352, and left/top leaves 0.
		/// </summary>
		public static FenviDor.Build.Common.Structs.TxtPrm CreateTxtPrm(this object tagProperty)
		{
			ITagPropertyModel property = (ITagPropertyModel)tagProperty;
			ITagHorizontalPositionModel horizontalPosition = (ITagHorizontalPositionModel)property.TagHorizontalPosition;
			ITagVerticalPositionModel verticalPosition = (ITagVerticalPositionModel)property.TagVerticalPosition;
			FenviDor.Build.Common.Structs.TxtPrm txtPrm = new FenviDor.Build.Common.Structs.TxtPrm();
			TagHorizontalAlignmentType tagHorizontalAlignmentType = horizontalPosition.TagHorizontalAlignmentType;
			switch (tagHorizontalAlignmentType)
			{
			case TagHorizontalAlignmentType.LeftHorizontal:
				txtPrm._flag |= 0u;
				break;
			case TagHorizontalAlignmentType.CentralHorizontal:
				txtPrm._flag |= 256u;
				break;
			case TagHorizontalAlignmentType.RightHorizontal:
				txtPrm._flag |= 512u;
				break;
			default:
				// Any alignment value outside the three handled cases stops the build with an
				// exception rather than producing a flag.
				throw new InvalidOperationException("标签水平位置异常:" + tagHorizontalAlignmentType.ToString());
			}
			TagVerticalAlignmentType tagVerticalAlignmentType = verticalPosition.TagVerticalAlignmentType;
			switch (tagVerticalAlignmentType)
			{
			case TagVerticalAlignmentType.TopVertical:
				txtPrm._flag |= 0u;
				break;
			case TagVerticalAlignmentType.CentralVertical:
				txtPrm._flag |= 4096u;
				break;
			case TagVerticalAlignmentType.BottomVertical:
				txtPrm._flag |= 8192u;
				break;
			default:
				throw new InvalidOperationException("标签垂直位置异常:" + tagVerticalAlignmentType.ToString());
			}
			// Convert.ToUInt16 throws if a margin lies outside 0..65535, so out-of-range margins
			// fail here.
			txtPrm._horizMargin = Convert.ToUInt16(horizontalPosition.Margin);
			txtPrm._vertMargin = Convert.ToUInt16(verticalPosition.Margin);
			return txtPrm;
		}

		/// <summary>
		/// Library sources read the TStr by library id and state id. Language-text sources first
		/// convert the state through the resolver. NameText gets an empty TStr, and any other
		/// source throws.
		/// </summary>
		private static FenviDor.Build.Common.Structs.TStr GetTStrValue(this object tagProperty, int stateID, object buildContext, object tagState)
		{
			ITagPropertyModel property = (ITagPropertyModel)tagProperty;
			TagTextSourceUsingType tagTextSourceUsingType = property.TagTextSourceUsingType;
			switch (tagTextSourceUsingType)
			{
			case TagTextSourceUsingType.ReferenceTextLibrary:
				return ((TextLibrary2)TagTextHelper.GetServices(buildContext).GetTextLibService()).GetTStr(property.TextLibId, stateID, false);
			case TagTextSourceUsingType.LanguageText:
				return ((TextLibrary2)TagTextHelper.GetServices(buildContext).GetTextLibService()).GetTStr((FenviDor.Build.Common.Structs.TxtLibItm)LibraryItemResolver.CDSv5SSFTk(tagState, buildContext));
			case TagTextSourceUsingType.NameText:
				return new FenviDor.Build.Common.Structs.TStr();
			default:
				throw new InvalidOperationException("未知的使用方式：" + tagTextSourceUsingType.ToString());
			}
		}

		/// <summary>
		/// Every service lookup in this class goes through the build context's Services, cast to
		/// the studio container; a different context type makes the cast throw.
		/// </summary>
		private static StudioServiceContainer GetServices(object buildContext)
		{
			return (StudioServiceContainer)((BuildContext)buildContext).Services;
		}
	}
}
