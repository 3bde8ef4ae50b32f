/*
 * Turns a tag property model, passed as object and cast to ITagPropertyModel, into build output.
 * That output covers FontText lists for font collection, Text structs with per-language fonts,
 * text parameters and a TStr, a TxtPrm built from the tag's alignment, and scroll animation info.
 * Language-independent tags go through EffectiveTextManager and TextStructBuilder.
 * Language-dependent tags walk the language service's languages and each state's per-language
 * entries, taking text from the text library or from the tag itself. Four static dictionaries
 * memoize results only when IsCacheEnabled is true and the caller passes a non-empty key; all
 * callers share them and nothing here clears them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App.LanguageText.Converters;
using App.Rendering.TagText;
using BuildContexts;
using BuildServices;
using Torvoto.Annotations;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Text;
using FenviDor.Hmi.TextLibrary;
using FontRecords;
using FontItems;
using GraphicsAnimationHelpers;
using TextBuilding;
using Text = FenviDor.Build.Common.Structs.Text;

namespace TagTextCache
{
    /// <summary>
    /// Every entry point takes the tag and build context as object, so an argument that is not an
    /// ITagPropertyModel or IBuildContext fails with InvalidCastException at its first cast.
    /// </summary>
    internal static class TagTextResolver
    {
        /// <summary>
        /// Maps "key=TextLibId=stateId" to the matching state from TagStateInfos; a miss is stored
        /// as null, so later calls with the same key get null without searching again.
        /// </summary>
        public static Dictionary<string, ITagStateModel> StateCache = new Dictionary<string, ITagStateModel>();
        /// <summary>
        /// Uses the same key format as StateCache and holds the TStr that GetTStr built for that
        /// state.
        /// </summary>
        public static Dictionary<string, TStr> TStrCache = new Dictionary<string, TStr>();
        /// <summary>
        /// Keyed by "key=TextLibId=stateId=languageId", holding the state's entry for that
        /// language, or null when the state has none.
        /// </summary>
        public static Dictionary<string, ITagLanguageTextModel> LanguageTextCache = new Dictionary<string, ITagLanguageTextModel>();
        /// <summary>
        /// Keyed by the caller's key string alone; the entry kept is whatever the first call with
        /// that key produced.
        /// </summary>
        public static Dictionary<string, IEnumerable<FontText>> ResultCache = new Dictionary<string, IEnumerable<FontText>>();

        // 启用缓存
        public static bool IsCacheEnabled = false;

        // 保存字体信息
        public static IEnumerable<FontText> GetTagTexts(this object a, object b, string key = null)
        {
            // Both paths pick the query by IsLanguageIndependent, but only the keyed,
            // cache-enabled path stores the result. It stores the enumerable as returned, so a
            // language-independent result stays a deferred Select that runs again on each
            // enumeration.
            IEnumerable<FontText> r;
            string _key = key;

            // 添加字体缓存机制
            if (!string.IsNullOrEmpty(key) && IsCacheEnabled)
            {
                if (ResultCache.ContainsKey(_key))
                {
                    r = ResultCache[_key];
                }
                else
                {
                    r = ((ITagPropertyModel)a).IsLanguageIndependent
                        ? ToFonts_Query_LanguageIndependent(a, b)
                        : ToFonts_Query_NoLanguageIndependent(a, b);
                    // ContainsKey was checked just above, so this Add cannot meet a duplicate key.
                    ResultCache.Add(_key, r);
                }
            }
            else
            {
                if (((ITagPropertyModel)a).IsLanguageIndependent)
                {
                    return ToFonts_Query_LanguageIndependent(a, b);
                }
                else
                {
                    return ToFonts_Query_NoLanguageIndependent(a, b);
                }
            }

            return r;
        }

        // 保存语言相关的字体信息
        private static IEnumerable<FontText> ToFonts_Query_NoLanguageIndependent(this object a, object b)
        {
            // Makes one pass per state, with the same source type for every state. A source type
            // other than TextLib or Tag, such as None, adds nothing, so the list can come back
            // empty.
            List<FontText> fontInfos = new List<FontText>();

            foreach (var iReadonlyText in ((ITagPropertyModel)a).TagStateInfos)
            {
                switch (((ITagPropertyModel)a).TagTextSourceUsingType)
                {
                    case TagTextSourceUsingType.TextLib:
                        fontInfos.AddRange(EnumerateFontsFromLibrary(((ITagPropertyModel)a).TextLibId, (IBuildContext)b, iReadonlyText));
                        break;
                    case TagTextSourceUsingType.Tag:
                        fontInfos.AddRange(FontInfoCollector(iReadonlyText.LanguageTextInfos));
                        break;
                }
            }

            return fontInfos;
        }

        // 保存语言无关的字体信息
        private static IEnumerable<FontText> ToFonts_Query_LanguageIndependent(this object a, object b)
        {
            // Builds one readonly text per state through CreateReadonlyText and keeps its font and
            // text. Select is deferred, so the texts are built when the caller enumerates, not
            // here.
            ITagPropertyModel info = (ITagPropertyModel)a;
            IBuildContext buildContext = (IBuildContext)b;
            return info.TagStateInfos.Select(m => info.CreateReadonlyText(m.Id, buildContext)).Select(text => new FontText(text.Font, text.Text));
        }

        private static IEnumerable<FontText> FontInfoCollector(IEnumerable<ITagLanguageTextModel> TagLanguageInfos)
        {
            // Makes one FontText per language entry held by the tag itself, pairing each entry's
            // font with its own text.
            return TagLanguageInfos.Select(languageText => new FontText(languageText.FontInfo, languageText.LanguageText));
        }

        // Enumerate Fonts From Library
        private static IEnumerable<FontText> EnumerateFontsFromLibrary(Guid textLibId, IBuildContext b, ITagStateModel tagStateInfo)
        {
            // Yields a FontText for a language only when the library has non-empty text for this
            // library id, state id and language. The font comes from the state's entry for that
            // language if there is one, otherwise from the language's default font.
            // SingleOrDefault throws if a state holds two entries with the same LanguageSN. As an
            // iterator, nothing runs until enumerated.
            var langConfigService = (IReadonlyLanguageConfigService)b.Services.LanguageService();
            foreach (IReadonlyLanguageConfigItem item in langConfigService.Languages)
            {
                var languageText = tagStateInfo.LanguageTextInfos.SingleOrDefault(t => t.LanguageSN == item.Id);
                var textLibService = (IReadonlyTextLibraryService)b.Services.TextLibraryService();
                string text = textLibService.TryGetText(textLibId, tagStateInfo.Id, item.Id);
                if (string.IsNullOrEmpty(text))
                    continue;
                if (languageText != null)
                    yield return new FontText(languageText.FontInfo, text);
                else
                    yield return new FontText(item.Font, text);
            }
        }

        // 获取滚动动画信息
        public static ScrollInf GetScrollInfo(this object a)
        {
            // Returns null when the text comes from neither the library nor the tag, or when the
            // animation is off; only otherwise is scroll info derived from GraphicsAnimation.
            TagTextSourceUsingType usingType = ((ITagPropertyModel)a).TagTextSourceUsingType;
            if (usingType != TagTextSourceUsingType.TextLib && usingType != TagTextSourceUsingType.Tag)
            {
                return null;
            }

            if (!((ITagPropertyModel)a).GraphicsAnimation.IsUsedAnimation)
            {
                return null;
            }

            return AnimationDirectionExtensions.GetScrollInfo(((ITagPropertyModel)a).GraphicsAnimation);
        }

        // 创建可读文本
        [NotNull]
        private static IReadonlyText CreateReadonlyText(this object a, int stateId, object b)
        {
            // Wraps the tag and state id in an adapter so EffectiveTextManager can resolve the
            // effective text using the language and text library services.
            HmiServiceContainer services = ((IBuildContext)b).Services;
            return EffectiveTextManager.GetReadonlyText(new TagWritableTextModelAdapter((ITagPropertyModel)a, stateId), 1, services.LanguageService(), services.TextLibraryService());
        }

        public static Text GetText(this object a, int stateId, object b, string context = null)
        {
            // Only language-dependent tags use context, as the cache key; the language-independent
            // path ignores it and never caches.
            if (((ITagPropertyModel)a).IsLanguageIndependent)
            {
                return a.UpdateReadonlyText_notlan(stateId, b);
            }
            else
            {
                return a.BuildTextStruct(stateId, b, context);
            }
        }

        // 添加静态字典缓存
        private static Text BuildTextStruct(this object a, int stateId, object buildContext, object streamKey)
        {
            // streamKey must be a string or null, or this cast throws. For example, key "p1" with
            // stateId 3 gives uniqueKey "p1=<TextLibId>=3".
            string key = (string)streamKey;
            Text t = new Text();
            ITagStateModel tagStateInfo;
            string uniqueKey = $"{key}={((ITagPropertyModel)a).TextLibId}={stateId}";

            if (!string.IsNullOrEmpty(key) && IsCacheEnabled)
            {
                if (!StateCache.ContainsKey(uniqueKey))
                {
                    tagStateInfo = ((ITagPropertyModel)a).TagStateInfos.FirstOrDefault(m => m.Id == stateId);
                    StateCache.Add(uniqueKey, tagStateInfo);
                }
                else
                {
                    tagStateInfo = StateCache[uniqueKey];
                }
            }
            else
            {
                tagStateInfo = ((ITagPropertyModel)a).TagStateInfos.FirstOrDefault(m => m.Id == stateId);
            }

            // When no state has this id, the Text gets no fonts or TxtPrms but still gets a TStr
            // below. Each language adds exactly one font and one TxtPrm, so both lists line up by
            // index with the language order.
            if (tagStateInfo != null)
            {
                IReadonlyLanguageConfigService langConfigService = ((IBuildContext)buildContext).Services.LanguageService();
                foreach (IReadonlyLanguageConfigItem item in langConfigService.Languages)
                {
                    BuildLanguageConfig(a, buildContext, t, item, tagStateInfo, key);
                }
            }

            // The TStr cache reuses the StateCache key and passes the found state, possibly null,
            // as GetTStr's third argument.
            if (!string.IsNullOrEmpty(key) && IsCacheEnabled)
            {
                if (!TStrCache.ContainsKey(uniqueKey))
                {
                    TStr tStr = a.GetTStr(stateId, buildContext, tagStateInfo);
                    t._str = tStr;
                    TStrCache.Add(uniqueKey, tStr);
                }
                else
                {
                    t._str = TStrCache[uniqueKey];
                }
            }
            else
            {
                t._str = a.GetTStr(stateId, buildContext, tagStateInfo);
            }

            return t;
        }

        // 文字样式
        public static TxtPrm BuildTxtPrm(this object a)
        {
            // Alignment bits are OR'd into _flag. Left and Top add none, horizontal Center and
            // Right add 256 and 512, and vertical Center and Bottom add 4096 and 8192. For
            // example, Right with Bottom gives 512 | 8192 = 8704. Any other enum value throws
            // InvalidOperationException.
            TxtPrm TxtPrm = new TxtPrm();

            switch (((ITagPropertyModel)a).TagHorizontalPosition.TagHorizontalAlignmentType)
            {
                case TagHorizontalAlignmentType.Left:
                    TxtPrm._flag |= 0;
                    break;
                case TagHorizontalAlignmentType.Center:
                    TxtPrm._flag |= 256;
                    break;
                case TagHorizontalAlignmentType.Right:
                    TxtPrm._flag |= 512;
                    break;
                default:
                    throw new InvalidOperationException("标签水平位置异常:" + ((ITagPropertyModel)a).TagHorizontalPosition.TagHorizontalAlignmentType.ToString());
            }

            switch (((ITagPropertyModel)a).TagVerticalPosition.TagVerticalAlignmentType)
            {
                case TagVerticalAlignmentType.Top:
                    TxtPrm._flag |= 0;
                    break;
                case TagVerticalAlignmentType.Center:
                    TxtPrm._flag |= 4096;
                    break;
                case TagVerticalAlignmentType.Bottom:
                    TxtPrm._flag |= 8192;
                    break;
                default:
                    throw new InvalidOperationException("标签垂直位置异常:" + ((ITagPropertyModel)a).TagVerticalPosition.TagVerticalAlignmentType.ToString());
            }

            // Convert.ToUInt16 throws OverflowException for a margin below 0 or above 65535.
            TxtPrm._horizMargin = Convert.ToUInt16((((ITagPropertyModel)a).TagHorizontalPosition.Margin));

            TxtPrm._vertMargin = Convert.ToUInt16((((ITagPropertyModel)a).TagVerticalPosition.Margin));

            return TxtPrm;
        }

        // 获取TStr
        private static TStr GetTStr(this object a, int stateId, object b, object c)
        {
            // None yields an empty TStr. TextLib reads the string from the library by TextLibId
            // and stateId. Tag builds language strings from c, the state model that
            // BuildTextStruct hands in.
            switch (((ITagPropertyModel)a).TagTextSourceUsingType)
            {
                case TagTextSourceUsingType.None:
                    return new TStr();
                case TagTextSourceUsingType.TextLib:
                    return ((IBuildContext)b).Services.TextLibraryService().GetTStr(((ITagPropertyModel)a).TextLibId, stateId, false);
                case TagTextSourceUsingType.Tag:
                    return ((IBuildContext)b).Services.TextLibraryService().GetTStr(TagLanguageConverter.BuildLanguageStrings(c, b));
                default:
                    throw new InvalidOperationException("未知的使用方式：" + ((ITagPropertyModel)a).TagTextSourceUsingType.ToString());
            }
        }



        #region TagLanguageTextModel

        // 为语言无关的tag模型创建一个Text
        private static Text UpdateReadonlyText_notlan(this object a, int stateId, object b)
        {
            // Language-independent tags get the whole Text, fonts and parameters included, from
            // the effective readonly text instead of the per-language loop.
            return TextStructBuilder.BuildText(a.CreateReadonlyText(stateId, b), (IBuildContext)b, null);
        }

        // 为语言相关的tag模型添加一种语言的字体和TxtPrm
        private static void BuildLanguageConfig(object a, object buildContext, Text text, IReadonlyLanguageConfigItem languageInfo, ITagStateModel tagStateInfo, string infoStr)
        {
            ITagLanguageTextModel tagLanguageTextModel;
            // For example, infoStr "p1" with state 3 and language 2 gives "p1=<TextLibId>=3=2".
            // Without a key, or with caching off, the entry is searched afresh on every call.
            string UniqueKey = $"{infoStr}={((ITagPropertyModel)a).TextLibId}={tagStateInfo.Id}={languageInfo.Id}";

            if (!string.IsNullOrEmpty(infoStr) && IsCacheEnabled)
            {
                if (!LanguageTextCache.ContainsKey(UniqueKey))
                {
                    tagLanguageTextModel = tagStateInfo.LanguageTextInfos.FirstOrDefault((ITagLanguageTextModel t) => t.LanguageSN == languageInfo.Id);
                    LanguageTextCache.Add(UniqueKey, tagLanguageTextModel);
                }
                else
                {
                    tagLanguageTextModel = LanguageTextCache[UniqueKey];
                }
            }
            else
            {
                tagLanguageTextModel = tagStateInfo.LanguageTextInfos.FirstOrDefault((ITagLanguageTextModel t) => t.LanguageSN == languageInfo.Id);
            }

            // A missing per-language entry falls back to the language's default font.
            text.Fonts.Add(tagLanguageTextModel != null
                ? FontMapper.BuildTFont(tagLanguageTextModel.FontInfo, buildContext)
                : FontMapper.BuildTFont(languageInfo.Font, buildContext));

            // When differing positions are allowed, each language takes parameters from its own
            // entry, or defaults when it has none. Otherwise every language gets the same TxtPrm
            // built from the tag's alignment and margins.
            if (((ITagPropertyModel)a).IsAllowSettingDifferentPosition)
            {
                text.TxtPrms.Add(tagLanguageTextModel == null
                    ? TagTextBuilder.CreateDefaultTxtPrm()
                    : TagTextBuilder.BuildTextParams(tagLanguageTextModel));
            }
            else
            {
                text.TxtPrms.Add(a.BuildTxtPrm());
            }
        }

        #endregion
    }
}
