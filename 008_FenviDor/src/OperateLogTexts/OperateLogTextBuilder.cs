/*
 * Gathers the texts an operate-log graphic may draw, each paired with the font that will draw it,
 * as a lazily yielded sequence of FontText. BuildGraphics yields table titles in each title font
 * and language, then permission and user-log texts through BuildUserPermissionTexts, then window
 * names and descriptions read from OperationRecordDAL. BuildUserPermissionTexts adds a charset
 * string, permission descriptions and names, and the user-log texts from GetUserLogTexts. Those
 * come either from the text library through GetTextLibraryText or from per-language entries on the
 * extended-property config. Because every method uses yield, no configuration or database data is
 * read until the caller enumerates.
 */
using BuildContexts;
using ComponentRendering;
using FenviDor.DAL;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components.Parts.OperateLogPart;
using FenviDor.Hmi.Models.Configurations.ExtendedProperty;
using FenviDor.Hmi.TextLibrary;
using FontItems;
using GraphicExtensions;
using OperateLogText;
using System;
using System.Collections.Generic;
using System.Linq;

namespace OperateLogTexts {
    class OperateLogTextBuilder : GraphicBuildStrategy {

        /// <summary>
        /// Output order is title texts, then permission texts, then window names, then
        /// descriptions; duplicates are not removed here.
        /// </summary>
        public override IEnumerable<FontText> BuildGraphics(IGraphicModel graphic, IBuildContext buildContext) {
            OperateLogModel operateLog = graphic.CastTo<OperateLogModel>();

            if (operateLog.OperateLogNormalInfo.IsUseDisplayTitle) {
                foreach (var fontInfo in operateLog.OperateLogNormalInfo.TitleFontCollection) {
                    foreach (var table in operateLog.OperateLogNormalInfo.TableCollection) {
                        if (table.IsUse) {
                            foreach (var readonlyLanguageConfigItem in buildContext.Services.LanguageService().Languages) {
                                // One title text is yielded per title font, enabled table and
                                // configured language, so two fonts, three enabled tables and two
                                // languages give twelve texts.
                                yield return new FontText(fontInfo.Value, OperateLogTextResolver.ResolveOperateLogText(table, operateLog.OperateLogNormalInfo.IsUseLable, readonlyLanguageConfigItem.Id, buildContext));
                            }
                        }
                    }

                    // With font fit on, permission texts are built once per title font, and the
                    // block below then skips the table fonts.
                    if (operateLog.OperateLogNormalInfo.IsUseFontFit) {
                        foreach (var readonlyLanguageConfigItem in buildContext.Services.LanguageService().Languages) {
                            foreach (var fontText in BuildUserPermissionTexts(readonlyLanguageConfigItem.Id, buildContext, fontInfo)) {
                                yield return fontText;
                            }
                        }
                    }
                }
            }

            // Table fonts carry the permission texts whenever the title is hidden or font fit is
            // off. For example, with the title shown and fit off, both title fonts and table fonts
            // get texts.
            if (!operateLog.OperateLogNormalInfo.IsUseFontFit || !operateLog.OperateLogNormalInfo.IsUseDisplayTitle) {
                foreach (var fontInfo in operateLog.OperateLogNormalInfo.TableFontCollection) {
                    foreach (var readonlyLanguageConfigItem in buildContext.Services.LanguageService().Languages) {
                        foreach (var fontText in BuildUserPermissionTexts(readonlyLanguageConfigItem.Id, buildContext, fontInfo)) {
                            yield return fontText;
                        }
                    }
                }
            }

            // An empty collection gives a default pair whose Value is null, which ends the
            // sequence before any window or description text. Otherwise only the first table font
            // is used for the texts below.
            FontModel fontModel = operateLog.OperateLogNormalInfo.TableFontCollection.FirstOrDefault().Value;
            if (fontModel == null) {
                yield break;
            }

            foreach (var windowInfo in OperationRecordDAL.GetAllWindowInfo()) {
                string fullName = windowInfo.FullName;
                if (string.IsNullOrEmpty(fullName)) {
                    continue;
                }

                // The colon prefix is dropped only when the colon is not the last character, so
                // "Screen:Main(3)" becomes "Main(3)" while "Screen:" stays whole.
                int index = fullName.IndexOf(':');
                if (index > -1 && index < fullName.Length - 1) {
                    fullName = fullName.Substring(index + 1);
                }

                // The last "(" and everything after it are cut, so "Main(3)" becomes "Main". A
                // name starting with "(" becomes an empty string and is still yielded.
                int lastIndex = fullName.LastIndexOf('(');
                if (lastIndex > -1) {
                    fullName = fullName.Remove(lastIndex);
                }

                yield return new FontText(fontModel, fullName);
            }

            // A null list from the DAL is skipped rather than enumerated.
            var list = OperationRecordDAL.GetAllDescription();
            if (list != null) {
                foreach (var fieldListStr in list) {
                    yield return new FontText(fontModel, fieldListStr);
                }
            }
        }

        /// <summary>
        /// Runs once per font and language, so the same permission strings repeat for each
        /// language.
        /// </summary>
        private IEnumerable<FontText> BuildUserPermissionTexts(int languageSn, IBuildContext buildContext, KeyValuePair<int, FontModel> fontInfo) {
            List<UserPermissionDescriptionModel> rights = new List<UserPermissionDescriptionModel>();

            // The charset string is yielded first, before any configuration is read.
            yield return new FontText(fontInfo.Value, GetAsciiCharset());

            // Descriptions shared by several permissions are kept once per SN and sorted by SN.
            rights.AddRange(buildContext.Services.ConfigurationStore().UserPermissionConfig.UserPermissionInfos
                .SelectMany(userPermissionInfo => userPermissionInfo.PermissionDescriptions)
                .GroupBy(t => t.SN).Select(g => g.First()).OrderBy(t => t.SN));

            foreach (var userPermissionEx in rights) {
                yield return new FontText(fontInfo.Value, userPermissionEx.Description);
            }

            // Unlike descriptions, names are yielded as stored, including any duplicates.
            foreach (var userPermission in buildContext.Services.ConfigurationStore().UserPermissionConfig.UserPermissionInfos) {
                yield return new FontText(fontInfo.Value, userPermission.Name);
            }

            var config = buildContext.Services.ConfigurationStore().ExtendedPropertyConfig;

            // User log texts are added when user info is recorded and at least one of the
            // level-success, login-success or logout records is on; each is checked below.
            if (config.IsRecordUserInfo && (config.IsRecordUserLevelSuccess || config.IsRecordUserLoginSuccess || config.IsRecordLogout)) {
                foreach (var text in GetUserLogTexts(config, languageSn, buildContext)) {
                    yield return new FontText(fontInfo.Value, text);
                }
            }
        }

        /// <summary>
        /// Yields at most three texts, always in the order level success, login success, logout,
        /// and only those whose record flag is on.
        /// </summary>
        private IEnumerable<string> GetUserLogTexts(ExtendedPropertyModel extendedPropertyModel, int languageSn, IBuildContext buildContext) {
            if (extendedPropertyModel.IsUseTextLib) {
                if (extendedPropertyModel.IsRecordUserLevelSuccess) {
                    yield return GetTextLibraryText(extendedPropertyModel.UserLevelSuccessTextId, languageSn, buildContext);
                }

                if (extendedPropertyModel.IsRecordUserLoginSuccess) {
                    yield return GetTextLibraryText(extendedPropertyModel.UserLoginSuccessTextId, languageSn, buildContext);
                }

                if (extendedPropertyModel.IsRecordLogout) {
                    yield return GetTextLibraryText(extendedPropertyModel.UserLogoutTextId, languageSn, buildContext);
                }
            } else {
                if (extendedPropertyModel.IsRecordUserLevelSuccess) {
                    // A language with no entry gives a default pair whose Value is null, and the
                    // coalescing turns that into an empty string.
                    yield return extendedPropertyModel.UserLevelSuccessText.FirstOrDefault(t => t.Key == languageSn).Value ?? string.Empty;
                }

                if (extendedPropertyModel.IsRecordUserLoginSuccess) {
                    yield return extendedPropertyModel.UserLoginSuccessText.FirstOrDefault(t => t.Key == languageSn).Value ?? string.Empty;
                }

                if (extendedPropertyModel.IsRecordLogout) {
                    yield return extendedPropertyModel.UserLogoutText.FirstOrDefault(t => t.Key == languageSn).Value ?? string.Empty;
                }
            }
        }

        /// <summary>
        /// Returns an empty string when the text item is not found, has no status texts, or lacks
        /// the language. Only the first status text is consulted.
        /// </summary>
        private string GetTextLibraryText(Guid textId, int languageSn, IBuildContext buildContext) {
            ITextLibraryItem textItem = buildContext.Services.TextLibraryService().Items.TryGetValue(textId);
            ITextLibraryStatusItem statusItem = textItem != null ? textItem.StatusTexts.FirstOrDefault() : null;
            if (statusItem == null) {
                return string.Empty;
            }

            ITextLibraryLanguageTextItem languageTextItem = statusItem.LanguageTexts.TryGetValue(languageSn);
            if (languageTextItem == null) {
                return string.Empty;
            }

            return languageTextItem.Text;
        }
    }
}
