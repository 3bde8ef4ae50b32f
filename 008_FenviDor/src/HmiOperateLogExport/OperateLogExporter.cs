/*
 * Collects the font and text pairs that an operate-log graphic needs at runtime and yields them
 * lazily as GraphicElementInfo. GenerateRows pairs title fonts with table labels for each
 * configured language. Depending on the font-fit and display-title flags, it then passes either
 * the title fonts or the table fonts to CreateLogFontTitle. That helper emits a title text,
 * permission descriptions and group names, the text-library texts of every window for one
 * language, and the login and logout texts. Nothing is cached, so each enumeration reads the build
 * context again.
 */
using BuildContextModels;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components.Parts.OperateLogPart;
using FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Normal.OperateLogTable;
using FenviDor.Hmi.Models.Configurations.ExtendedProperty;
using FenviDor.Hmi.Models.Window;
using FenviDor.Hmi.TextLibrary;
using System;
using System.Collections.Generic;
using System.Linq;

namespace HmiOperateLogExport
{
    /// <summary>
    /// 操作日志创建器。
    /// </summary>
    internal class OperateLogExporter : BrowserPartBase
    {
        /// <summary>
        /// 创建运行时信息。
        /// </summary>
        /// <param name="graphic">操作日志图元。</param>
        /// <param name="buildContext">生成上下文。</param>
        public override IEnumerable<GraphicElementInfo> GenerateRows(IGraphicModel graphic, BuildContext buildContext)
        {
            #region 业务

            // Every later step reads the operate-log settings through this model.
            var operateLog = graphic.Cast<OperateLogModel>();

            #region 标题字体信息

            // Title rows exist only when the title is displayed. Each title font gets one label
            // per enabled table per language. For example, 2 title fonts, 3 tables of which 2 are
            // enabled, and 2 languages give 2×2×2 = 8 label rows, before any font-fit rows.
            if (operateLog.OperateLogNormalInfo.IsUseDisplayTitle)
            {
                foreach (var titleFont in operateLog.OperateLogNormalInfo.TitleFontCollection)
                {
                    foreach (OperateLogTableModel table in operateLog.OperateLogNormalInfo.TableCollection)
                    {
                        if (table.IsUse)
                        {
                            foreach (var language in buildContext.Services.LanguageConfig.Languages)
                            {
                                yield return new GraphicElementInfo(titleFont.Value, LabelFormatter.FormatLabel(table, operateLog.OperateLogNormalInfo.IsUseLable, language.Id, buildContext));
                            }
                        }
                    }

                    // With font fit on, each title font also receives the full set of log texts
                    // for every language.
                    if (operateLog.OperateLogNormalInfo.IsUseFontFit)
                    {
                        foreach (var language in buildContext.Services.LanguageConfig.Languages)
                        {
                            foreach (var item in CreateLogFontTitle(language.Id, buildContext, titleFont))
                            {
                                yield return item;
                            }
                        }
                    }
                }
            }

            #endregion

            // When both flags are set, the log texts were already produced for the title fonts
            // above, so the table-font pass is skipped. For any other combination of the two
            // flags, it still runs.
            if (operateLog.OperateLogNormalInfo.IsUseFontFit && operateLog.OperateLogNormalInfo.IsUseDisplayTitle)
            {
                yield break;
            }

            #region 日志字体信息

            // Each table font is paired with the log texts of every language. An empty
            // TableFontCollection yields nothing here.
            foreach (var tableFont in operateLog.OperateLogNormalInfo.TableFontCollection)
            {
                foreach (var language in buildContext.Services.LanguageConfig.Languages)
                {
                    foreach (var item in CreateLogFontTitle(language.Id, buildContext, tableFont))
                    {
                        yield return item;
                    }
                }
            }

            #endregion

            #endregion
        }

        /// <summary>
        /// 创建日志字体标题集合。
        /// </summary>
        /// <param name="languageSn">语言组id。</param>
        /// <param name="buildContext">生成上下文。</param>
        /// <param name="fontInfo">日志组字体信息。</param>
        IEnumerable<GraphicElementInfo> CreateLogFontTitle(int languageSn, BuildContext buildContext,
                                                           KeyValuePair<int, FontModel> fontInfo)
        {
            #region 业务

            {
                // The title text is emitted once per call, whatever languageSn is.
                yield return new GraphicElementInfo(fontInfo.Value, GetTitleText());

                #region 用户权限描述

                {
                    var rights = new List<UserPermissionDescriptionModel>();
                    // Duplicate SNs across permission infos are kept once, the first one.
                    rights.AddRange(((UserPermissionConfigModel)buildContext.Services.ExtendedPropertyConfigContext.UserPermissionConfig).UserPermissionInfos.SelectMany(userPermissionInfo => userPermissionInfo.PermissionDescriptions
                                                                                                                                                                                    .Where(permissionDescription => rights.All(t => t.SN != permissionDescription.SN)))
                                                                                                                                  .GroupBy(t => t.SN).Select(g => g.First()).OrderBy(t => t.SN));

                    // Descriptions come out in ascending SN order and ignore languageSn. For
                    // example, infos holding SNs {3,1} and {1,2} give descriptions for 1, 2, 3.
                    foreach (var right in rights)
                    {
                        yield return new GraphicElementInfo(fontInfo.Value, right.Description);
                    }
                }

                #endregion

                #region 权限管理

                {
                    // The direct cast throws InvalidCastException if the config is not a
                    // UserPermissionConfigModel. Group names are emitted as they are, with no
                    // deduplication.
                    var permissionManageLanguageInfos = ((UserPermissionConfigModel)buildContext.Services.ExtendedPropertyConfigContext.UserPermissionConfig).UserPermissionInfos;

                    foreach (var permissionManageLanguageInfo in permissionManageLanguageInfos)
                    {
                        yield return new GraphicElementInfo(fontInfo.Value, permissionManageLanguageInfo.Name);
                    }
                }

                #endregion

                #region 文本库

                // The text-library texts cover every language, and only tuples whose Item2 equals
                // languageSn are kept. Because this runs for each font and each language, all
                // windows are scanned again on every call.
                foreach (var text in CreateTextLibraryTexts(buildContext))
                {
                    if (text.Item2 != languageSn)
                    {
                        continue;
                    }

                    yield return new GraphicElementInfo(fontInfo.Value, text.Item1);
                }

                #endregion

                #region 文本管理

                // The cast throws InvalidCastException if the config object is of another type.
                var extendedPropertyModel = (ExtendedPropertyModel)buildContext.Services.ExtendedPropertyConfigContext.ExtendedPropertyConfig;

                // Login and logout texts are produced only when user info is recorded and at
                // least one of the level-success, login-success or logout flags is set; each flag
                // is checked separately further down.
                if (extendedPropertyModel.IsRecordUserInfo && (extendedPropertyModel.IsRecordUserLevelSuccess || extendedPropertyModel.IsRecordUserLoginSuccess || extendedPropertyModel.IsRecordLogout))
                {
                    // The flag check above guards only whether any login or logout text is
                    // produced at all. CreateExtendedPropertyText then decides which of the three
                    // texts to produce.
                    foreach (var text in CreateExtendedPropertyText(extendedPropertyModel, languageSn, buildContext))
                    {
                        yield return new GraphicElementInfo(fontInfo.Value, text);
                    }
                }

                #endregion
            }

            #endregion
        }

        /// <summary>
        /// 创建所有画面的文本库文本。
        /// </summary>
        /// <param name="buildContext">生成上下文。</param>
        IEnumerable<Tuple<string, int>> CreateTextLibraryTexts(BuildContext buildContext)
        {
            // Each window's recorder is chosen by SelectorRecorderBase.GetRecorder, and the
            // per-window results are flattened into one sequence. Each tuple carries the text as
            // Item1 and the language id that the caller filters on as Item2.
            return buildContext.Services.HmiWindow.Windows.SelectMany((HmiWindowModel graphics) => SelectorRecorderBase.GetRecorder(graphics).CreateTextLibraryTexts(graphics, buildContext));
        }

        /// <summary>
        /// 创建界面属性的文本信息。
        /// </summary>
        /// <param name="extendedProperty">扩展属性。</param>
        /// <param name="languageSn">语言组id。</param>
        /// <param name="buildContext">生成上下文。</param>
        IEnumerable<string> CreateExtendedPropertyText(ExtendedPropertyModel extendedProperty, int languageSn,
                                                       BuildContext buildContext)
        {
            #region 业务

            {
                #region 登录管理

                {
                    // IsUseTextLib selects between library text ids and inline per-language
                    // dictionaries. Both branches emit in the same order: level success, login
                    // success, logout.
                    if (extendedProperty.IsUseTextLib)
                    {
                        if (extendedProperty.IsRecordUserLevelSuccess)
                        {
                            yield return CreateLibraryText(extendedProperty.UserLevelSuccessTextId, languageSn, buildContext);
                        }

                        if (extendedProperty.IsRecordUserLoginSuccess)
                        {
                            yield return CreateLibraryText(extendedProperty.UserLoginSuccessTextId, languageSn, buildContext);
                        }

                        if (extendedProperty.IsRecordLogout)
                        {
                            yield return CreateLibraryText(extendedProperty.UserLogoutTextId, languageSn, buildContext);
                        }
                    }
                    else
                    {
                        if (extendedProperty.IsRecordUserLevelSuccess)
                        {
                            // When no key matches, FirstOrDefault returns a default pair whose
                            // Value is null, so a missing language yields an empty string. For
                            // example, texts {1:"A"} with languageSn 2 give "".
                            yield return extendedProperty.UserLevelSuccessText.FirstOrDefault(t => t.Key == languageSn).Value ?? string.Empty;
                        }

                        if (extendedProperty.IsRecordUserLoginSuccess)
                        {
                            yield return extendedProperty.UserLoginSuccessText.FirstOrDefault(t => t.Key == languageSn).Value ?? string.Empty;
                        }

                        if (extendedProperty.IsRecordLogout)
                        {
                            yield return extendedProperty.UserLogoutText.FirstOrDefault(t => t.Key == languageSn).Value ?? string.Empty;
                        }
                    }
                }

                #endregion
            }

            #endregion
        }

        /// <summary>
        /// 获取文本库中指定语言的文本。
        /// </summary>
        /// <param name="textId">文本库文本id。</param>
        /// <param name="languageSn">语言组id。</param>
        /// <param name="buildContext">生成上下文。</param>
        string CreateLibraryText(Guid textId, int languageSn, BuildContext buildContext)
        {
            // Only the first status text of the library item is used. A missing item or an item
            // with no status texts yields an empty string.
            ITextLibraryItem textItem = buildContext.Services.TextLibraryService.Items.TryGetValue(textId);
            ITextLibraryStatusItem statusText = textItem != null ? textItem.StatusTexts.FirstOrDefault() : null;
            if (statusText == null)
            {
                return string.Empty;
            }

            // If no text exists for languageSn, an empty string is returned and no other language
            // is tried.
            ITextLibraryLanguageTextItem languageText = statusText.LanguageTexts.TryGetValue(languageSn);
            if (languageText == null)
            {
                return string.Empty;
            }

            return languageText.Text;
        }
    }
}
