/*
 * Validates a static text component by adding error results to an IRuleContext. Each result is
 * tagged with a Location that names the field at fault. The public Check passes the normal
 * settings to the private overload. It passes the display settings, and the lamp and appearance
 * when present, to their own checkers under separate location frames. The private overload checks
 * the normal settings by their text source (text library, label or string table), then checks each
 * language's font once the project's service container is known.
 */
using System;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Components;
using FenviDor.DAL;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Graphicses.StaticText;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Models.Components.Graphicses.LampForClosedGraph;
using FenviDor.Hmi.Models.Font;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.TextLibrary;
using FenviDor.Locating;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Models.Components.Graphicses.StaticText
{
    public class StaticTextChecker : IChecker
    {
        private readonly IStaticTextModel _model;

        public StaticTextChecker([NotNull] IStaticTextModel model)
        {
            _model = model ?? throw new ArgumentNullException("model");
        }

        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }
            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }

            // The frames appended here are the ones StaticTextLocationManager dequeues, so each
            // error result can be navigated back to its field.
            Check(_model.NormalInfo, ruleContext, parentLocation.AppendNew(StaticTextLocationTable.NormalFrame));
            new DisplaySettingChecker(_model.DisplaySetting).Check(ruleContext,
                parentLocation.AppendNew(StaticTextLocationTable.DisplayInfo));
            
            // Lamp and appearance may be null after loading, so they are checked only when
            // present.
            if (_model.Lamp != null)
            {
                new LampForClosedGraphChecker(_model.Lamp).Check(ruleContext,
                    parentLocation.AppendNew(StaticTextLocationTable.Lamp));
            }
            
            if (_model.StaticTextAppearance != null)
            {
                new StaticTextAppearanceChecker(_model.StaticTextAppearance).Check(ruleContext,
                    parentLocation.AppendNew(StaticTextLocationTable.TextAppearance));
            }
        }

        private static void Check(IStaticTextNormalModel normalInfo, IRuleContext ruleContext, Location parentLocation)
        {
            if (normalInfo.UsingType == StaticTextUsingType.TextLib)
            {
                // An empty text library id raises no error here. A set id must exist in the
                // library service, and then its status serial number must exist for that item. The
                // two errors use separate frames so that either the item or the status selector
                // can be focused.
                if (!normalInfo.TextLibId.IsEmpty())
                {
                    var textLibraryService = ruleContext.Services.TextLibraryService;
                    if (!textLibraryService.Items.Contains(normalInfo.TextLibId))
                    {
                        ruleContext.AddErrorResult(GetTextLibIdIsNotExistsMessage(), parentLocation.AppendNew(StaticTextLocationTable.Normal.TextLibItem));
                    }
                    else if (!textLibraryService.StatusExists(normalInfo.TextLibId, normalInfo.TextStatusSN))
                    {
                        ruleContext.AddErrorResult(GetTextLibIdIsNotExistsMessage(), parentLocation.AppendNew(StaticTextLocationTable.Normal.TextLibStatus));
                    }   
                }
            }

            if (normalInfo.UsingType == StaticTextUsingType.Label)
            {
                if (normalInfo.IsLanguageIndependent)
                {
                    // For language-independent text only the first content entry counts, and
                    // First() throws if there is none. Otherwise one non-empty label in any
                    // language is enough, so labels "" and "Start" pass while "" and null fail.
                    if (normalInfo.StaticTextContentInfos.First().LabelContent.IsNullOrEmpty())
                        ruleContext.AddErrorResult(TextLeastOneCondition(),
                            parentLocation.AppendNew(StaticTextLocationTable.Normal.TbTextLibContent));
                }
                else
                {
                    if (normalInfo.StaticTextContentInfos.All(t => t.LabelContent.IsNullOrEmpty()))
                        ruleContext.AddErrorResult(TextLeastOneCondition(),
                            parentLocation.AppendNew(StaticTextLocationTable.Normal.TbTextLibContent));
                }
            }

            if (normalInfo.UsingType == StaticTextUsingType.StringTable)
            {
                // A missing or unknown table name raises one error and skips the constant id
                // check. A variable id is still passed to StaticTextNormalChecker, even after the
                // table error.
                if (string.IsNullOrEmpty(normalInfo.SelectedStringTableName) || !StringTableDAL.IsStringTableExist(normalInfo.SelectedStringTableName))
                {
                    ruleContext.AddErrorResult(StringParser.Parse("${res:StringTable.ErrorMessage.StringTableNotExist}"),
                        parentLocation.AppendNew(StaticTextLocationTable.Normal.StringTableContent));
                }
                else if (normalInfo.StringIdType == VariableType.Constant && !StringTableDAL.IsContentExist(normalInfo.SelectedStringTableName, normalInfo.SelectedStringId))
                {
                    ruleContext.AddErrorResult(StringParser.Parse("${res:StringTable.ErrorMessage.StringIdNotExists}"),
                        parentLocation.AppendNew(StaticTextLocationTable.Normal.StringTableContent));
                }

                if (normalInfo.StringIdType == VariableType.Variable)
                {
                    new StaticTextNormalChecker(normalInfo).Check(ruleContext,
                        parentLocation.AppendNew(StaticTextLocationTable.Normal.StringTableContent));
                }
            }

            // The project's service container is fetched once and kept in the shared static field.
            // While no project is open it stays null, and the font checks below are skipped for
            // this call.
            if (fsServiceContainerObj == null)
            {
                fsServiceContainerObj = Hmi.Services.HmiServices.ProjectService.CurrentProject?.Services;
            }
            if (fsServiceContainerObj == null)
            {
                return;
            }
            foreach (var item in normalInfo.StaticTextContentInfos)
            {
                // The index frame holds the language serial number, which
                // StaticTextLocationManager uses to find the matching content entry.
                new NewFontWithFontStyleChecker(item.FontStyleInfo).Check(ruleContext, parentLocation.AppendNew(StaticTextLocationTable.Normal.Font).AppendNew(new IndexLocationFrame(item.LanguageSN)));
            }
        }

        public static string GetTextLibIdIsNotExistsMessage()
        {
            return StringParser.Parse("${res:引用的文本库条目不存在。}");
        }

        public static string GetTextLibIdIsEmptyMessage()
        {
            return StringParser.Parse("${res:请选择一个文本库条目。}");
        }

        public static string TextLeastOneCondition()
        {
            return StringParser.Parse("${res:StaticText.IsTextValidRuleMessage}");
        }

        public static string GetTextStatusSnIsNotSettedMessage()
        {
            return StringParser.Parse("${res:请选择一个状态。}");
        }

        public static string GetTextStatusSnIsNotExistsMessage()
        {
            return StringParser.Parse("${res:请重新选择一个状态。}");
        }
        
        /// <summary>
        /// One value is shared by every checker instance and can be set from outside; once non-null
        /// it is not refreshed here.
        /// </summary>
        public static FsServiceContainer fsServiceContainerObj = null;
    }
}
