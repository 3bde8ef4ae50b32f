/*
 * Gathers every string an operate-log chart can draw, each paired with the font that will draw it.
 * BuildGraphicTexts reads the model's normal info and yields, in order, table titles for each
 * language, permission and user-record texts, window names and record descriptions from
 * OperationRecordDAL. BuildPermissionTexts supplies the permission strings and gets the login and
 * logout strings from GetUserRecordTexts, which resolves text-library ids through
 * GetTextLibraryText. Every method is a lazy iterator, so no setting or DAL read happens until the
 * caller enumerates.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using FenviDor.DAL;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components.Parts.OperateLogPart;
using FenviDor.Hmi.Models.Configurations.ExtendedProperty;
using FenviDor.Hmi.TextLibrary;

using BuildContexts;
using GraphicAccess;
using OperateLogTableItems;
using PartBuilders;
using TextRendering;

namespace TextBuilders
{
    internal class ComponentTextBuilder : ChartPartBase
    {
        /// <summary>
        /// Title texts are produced for every combination of title font, table with IsUse set and
        /// project language. For example, 2 title fonts, 3 used tables and 2 languages give 12
        /// texts.
        /// </summary>
        public override IEnumerable<FontText> BuildGraphicTexts(IGraphicModel graphic, BuildContext buildContext)
        {
            var operateLogModel = GraphicModelAccessor.GetModel<OperateLogModel>(graphic);
            var normalInfo = operateLogModel.OperateLogNormalInfo;

            if (normalInfo.IsUseDisplayTitle)
            {
                foreach (var titleFont in normalInfo.TitleFontCollection)
                {
                    foreach (var table in normalInfo.TableCollection)
                    {
                        if (!table.IsUse)
                        {
                            continue;
                        }
                        foreach (var language in buildContext.Services.GetLanguageServiceInstance().Languages)
                        {
                            yield return new FontText(titleFont.Value, OperateLogTableMapper.GetLocalizedText(table, normalInfo.IsUseLable, language.Id, buildContext));
                        }
                    }

                    // Permission texts are emitted in exactly one place. They use the title fonts
                    // when both font fit and display title are on, and the table fonts otherwise
                    // (the check below), so no font set gets them twice.
                    if (normalInfo.IsUseFontFit)
                    {
                        foreach (var language in buildContext.Services.GetLanguageServiceInstance().Languages)
                        {
                            foreach (var text in BuildPermissionTexts(language.Id, buildContext, titleFont))
                            {
                                yield return text;
                            }
                        }
                    }
                }
            }

            if (!(normalInfo.IsUseFontFit && normalInfo.IsUseDisplayTitle))
            {
                foreach (var tableFont in normalInfo.TableFontCollection)
                {
                    foreach (var language in buildContext.Services.GetLanguageServiceInstance().Languages)
                    {
                        foreach (var text in BuildPermissionTexts(language.Id, buildContext, tableFont))
                        {
                            yield return text;
                        }
                    }
                }
            }

            // Window names and descriptions are drawn only with the first table font. An empty
            // collection yields a default pair whose Value is null, which ends the sequence before
            // any DAL call.
            var contentFont = normalInfo.TableFontCollection.FirstOrDefault().Value;
            if (contentFont == null)
            {
                yield break;
            }

            var windows = OperationRecordDAL.GetAllWindowInfo();
            foreach (var window in windows)
            {
                string windowName = window.FullName;
                if (string.IsNullOrEmpty(windowName))
                {
                    continue;
                }
                // A prefix up to the first colon is dropped unless the colon is the last
                // character, and then everything from the last '(' is cut. For example,
                // "A:Pump(2)" becomes "Pump", while "Main:" stays unchanged.
                int colonIndex = windowName.IndexOf(':');
                if (colonIndex > -1 && colonIndex < windowName.Length - 1)
                {
                    windowName = windowName.Substring(colonIndex + 1);
                }
                int parenIndex = windowName.LastIndexOf('(');
                if (parenIndex > -1)
                {
                    windowName = windowName.Remove(parenIndex);
                }
                yield return new FontText(contentFont, windowName);
            }

            // A null result stops here, but the window names have already been yielded.
            var descriptions = OperationRecordDAL.GetAllDescription();
            if (descriptions == null)
            {
                yield break;
            }
            foreach (var description in descriptions)
            {
                yield return new FontText(contentFont, description);
            }
        }

        /// <summary>
        /// Produces one font's texts for one language: the empty-permission text, then the unique
        /// permission descriptions, then the names of the permission infos, then the user-record
        /// texts when enabled.
        /// </summary>
        private IEnumerable<FontText> BuildPermissionTexts(int languageSn, BuildContext buildContext, KeyValuePair<int, FontModel> fontInfo)
        {
            yield return new FontText(fontInfo.Value, GetEmptyPermissionText());

            var rights = new List<UserPermissionDescriptionModel>();
            // The descriptions of all permission infos are flattened, grouped by SN keeping the
            // first of each group, and sorted ascending. For example, SNs 3, 1, 3 give 1, 3.
            rights.AddRange(buildContext.Services.GetProjectSettings().UserPermissionConfig.UserPermissionInfos.SelectMany(userPermissionInfo => userPermissionInfo.PermissionDescriptions.Where(permissionDescription => rights.All(t => t.SN != permissionDescription.SN))).GroupBy(t => t.SN).Select(g => g.First()).OrderBy(t => t.SN));
            foreach (var item in rights)
            {
                yield return new FontText(fontInfo.Value, item.Description);
            }

            // Names are not deduplicated, so permission infos that share a name yield repeated
            // texts.
            foreach (var item in buildContext.Services.GetProjectSettings().UserPermissionConfig.UserPermissionInfos)
            {
                yield return new FontText(fontInfo.Value, item.Name);
            }

            var extendedPropertyModel = buildContext.Services.GetProjectSettings().ExtendedPropertyConfig;
            // Login and logout texts are gathered when user info is recorded and at least one of
            // the level-success, login-success or logout records is on; each is checked below.
            if (extendedPropertyModel.IsRecordUserInfo && (extendedPropertyModel.IsRecordUserLevelSuccess || extendedPropertyModel.IsRecordUserLoginSuccess || extendedPropertyModel.IsRecordLogout))
            {
                foreach (var item in GetUserRecordTexts(extendedPropertyModel, languageSn, buildContext))
                {
                    yield return new FontText(fontInfo.Value, item);
                }
            }
        }

        /// <summary>
        /// Yields up to three strings, in the order level-success, login-success, logout, one for
        /// each enabled record. It uses text-library lookups when IsUseTextLib is set and the
        /// inline per-language values otherwise.
        /// </summary>
        private IEnumerable<string> GetUserRecordTexts(ExtendedPropertyModel extendedPropertyModel, int languageSn, BuildContext buildContext)
        {
            if (extendedPropertyModel.IsUseTextLib)
            {
                if (extendedPropertyModel.IsRecordUserLevelSuccess)
                {
                    yield return GetTextLibraryText(extendedPropertyModel.UserLevelSuccessTextId, languageSn, buildContext);
                }
                if (extendedPropertyModel.IsRecordUserLoginSuccess)
                {
                    yield return GetTextLibraryText(extendedPropertyModel.UserLoginSuccessTextId, languageSn, buildContext);
                }
                if (extendedPropertyModel.IsRecordLogout)
                {
                    yield return GetTextLibraryText(extendedPropertyModel.UserLogoutTextId, languageSn, buildContext);
                }
            }
            else
            {
                if (extendedPropertyModel.IsRecordUserLevelSuccess)
                {
                    // A language with no entry gives the pair's default, whose null Value becomes
                    // an empty string, so a string is still yielded.
                    yield return extendedPropertyModel.UserLevelSuccessText.FirstOrDefault(t => t.Key == languageSn).Value ?? string.Empty;
                }
                if (extendedPropertyModel.IsRecordUserLoginSuccess)
                {
                    yield return extendedPropertyModel.UserLoginSuccessText.FirstOrDefault(t => t.Key == languageSn).Value ?? string.Empty;
                }
                if (extendedPropertyModel.IsRecordLogout)
                {
                    yield return extendedPropertyModel.UserLogoutText.FirstOrDefault(t => t.Key == languageSn).Value ?? string.Empty;
                }
            }
        }

        /// <summary>
        /// Only the first status text of the library item is consulted. An unknown id, an item
        /// without status texts, or a missing language each give an empty string.
        /// </summary>
        private string GetTextLibraryText(Guid textId, int languageSn, BuildContext buildContext)
        {
            var textItem = buildContext.Services.GetTextLibService().Items.TryGetValue(textId);
            var statusItem = textItem != null ? textItem.StatusTexts.FirstOrDefault() : null;
            if (statusItem == null)
            {
                return string.Empty;
            }
            var languageText = statusItem.LanguageTexts.TryGetValue(languageSn);
            if (languageText == null)
            {
                return string.Empty;
            }
            return languageText.Text;
        }
    }
}
