/*
 * Turns a localized text setting into a lazy sequence of (text, language id) pairs for a build.
 * The setting either points at a text library entry or carries its own language list. For a
 * library entry, the entry's status-0 texts are read once for each configured language. An own
 * list is yielded as stored. Both the text library and the language configuration come from the
 * build context's service container. Because the method is an iterator, nothing runs until the
 * result is first enumerated, including the argument checks.
 */
using System;
using System.Linq;
namespace LocalizedTextLookup {
    internal static class LocalizedTextExtensions {
        /// <summary>
        /// Both parameters are typed object and cast inside. A non-null info that is not a
        /// LocalizedTextsData, or a context that is not a BuildContext, fails with
        /// InvalidCastException on first enumeration rather than at the call.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<System.Tuple<string, int>> EnumerateLocalizedTexts(this object info, object buildContext) {
            var context = (BuildContexts.BuildContext)buildContext;
            if ((object)((FenviDor.Hmi.Models.Components.Common.LocalizedLanguage.LocalizedTextsData)info) != null) {
                FenviDor.Hmi.Components.Text.TextUsingType usingType = ((FenviDor.Hmi.Models.Components.Common.LocalizedLanguage.LocalizedTextsData)info).UsingType;
                switch (usingType) {
                    case FenviDor.Hmi.Components.Text.TextUsingType.Library:
                        Torvoto.Collection.IKeyBasedReadonlyCollection<System.Guid, FenviDor.Hmi.TextLibrary.ITextLibraryItem> items = ((FenviDor.Hmi.TextLibrary.IReadonlyTextLibraryService)((BuildSources.StudioServiceContainer)context.Services).GetTextLibService()).Items;
                        var textLibId = ((FenviDor.Hmi.Models.Components.Common.LocalizedLanguage.LocalizedTextsData)info).LocalizedTextLibId;
                        System.Guid id;
                        // A missing library id falls back to Guid.Empty for the lookup instead of
                        // being rejected here.
                        if (!textLibId.HasValue) {
                            id = System.Guid.Empty;
                        } else {
                            id = textLibId.GetValueOrDefault();
                        }
                        var libraryItem = items.TryGetValue(id);
                        if ((object)libraryItem != null) {
                            // Only the texts of status 0 are used. SingleOrDefault throws if
                            // several statuses have id 0, and finding none throws on the next
                            // line.
                            FenviDor.Hmi.TextLibrary.ITextLibraryStatusItem statusItem = libraryItem.StatusTexts.SingleOrDefault(t => t.StatusId == 0);
                            if ((object)statusItem == null) {
                                throw new System.InvalidOperationException("文本库方式异常");
                            }
                            // Languages are walked in ascending Id order, so ids 3, 1, 2 yield
                            // three pairs in the order 1, 2, 3, whatever texts the entry holds.
                            System.Collections.Generic.IEnumerator<FenviDor.Hmi.Configurations.Language.IReadonlyLanguageConfigItem> languages = ((FenviDor.Hmi.Configurations.Language.IReadonlyLanguageConfigService)((BuildSources.StudioServiceContainer)context.Services).GetLanguageServiceInstance()).Languages.OrderBy(t => t.Id).GetEnumerator();
                            try {
                                while (languages.MoveNext()) {
                                    FenviDor.Hmi.Configurations.Language.IReadonlyLanguageConfigItem language = languages.Current;
                                    {
                                        FenviDor.Hmi.TextLibrary.ITextLibraryLanguageTextItem languageText = statusItem.LanguageTexts.TryGetValue(language.Id);
                                        Tuple<string, int> result;
                                        if ((object)languageText != null) {
                                            result = Tuple.Create<string, int>(languageText.Text, languageText.LanguageId);
                                        } else {
                                            // A language with no text in the entry still yields a
                                            // pair, as an empty text with language id 0. This
                                            // keeps the number of pairs equal to the number of
                                            // configured languages.
                                            result = Tuple.Create<string, int>(string.Empty, 0);
                                        }
                                        yield return result;
                                    }
                                }
                            } finally {
                                if (languages != null) {
                                    languages.Dispose();
                                }
                            }
                        } else {
                            throw new System.InvalidOperationException("找不到编码为：" + ((FenviDor.Hmi.Models.Components.Common.LocalizedLanguage.LocalizedTextsData)info).LocalizedTextLibId.ToString() + "的文本库条目。");
                        }
                        break;
                    case FenviDor.Hmi.Components.Text.TextUsingType.Self:
                        // A null own-language list yields an empty sequence rather than an error.
                        // Entries are yielded in list order, with no check for duplicate or
                        // unconfigured language ids.
                        if (((FenviDor.Hmi.Models.Components.Common.LocalizedLanguage.LocalizedTextsData)info).LocalizedLanguageList != null) {
                            System.Collections.Generic.IEnumerator<FenviDor.Hmi.Models.Components.Common.LocalizedLanguage.LocalizedLanguageData> localizedLanguages = ((System.Collections.ObjectModel.Collection<FenviDor.Hmi.Models.Components.Common.LocalizedLanguage.LocalizedLanguageData>)((FenviDor.Hmi.Models.Components.Common.LocalizedLanguage.LocalizedTextsData)info).LocalizedLanguageList).GetEnumerator();
                            try {
                                while (localizedLanguages.MoveNext()) {
                                    FenviDor.Hmi.Models.Components.Common.LocalizedLanguage.LocalizedLanguageData localizedLanguage = localizedLanguages.Current;
                                    yield return new Tuple<string, int>(localizedLanguage.Text, localizedLanguage.LanguageId);
                                }
                            } finally {
                                if (localizedLanguages != null) {
                                    localizedLanguages.Dispose();
                                }
                            }
                        }
                        break;
                    default:
                        // Any UsingType other than Library or Self ends enumeration with this
                        // exception, which carries the value.
                        throw new System.InvalidOperationException("设置标题类型异常:" + ((FenviDor.Hmi.Models.Components.Common.LocalizedLanguage.LocalizedTextsData)info).UsingType.ToString());
                }
            } else {
                // Null info is reported only when the sequence is first enumerated, not when the
                // method is called.
                throw new System.ArgumentNullException("info");
            }
        }
    }
}
