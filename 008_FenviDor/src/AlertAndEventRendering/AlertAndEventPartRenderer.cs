/*
 * Collects the text an alert-and-event component can display, each piece paired with the font it
 * is drawn in, as a flat sequence of FontRun values. GetAlertTextRuns walks the visible current
 * event items and adds title runs and content runs for each one. Those runs cover language 1 alone
 * when the component is language independent, or otherwise every configured language. Fonts come
 * from the component's per-language title or list font maps, with the language's own font as the
 * fallback. Content depends on the item type: custom strings from configured alert items, state
 * texts from labels or the text library, or fixed character sets for numeric and time fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart;
using FenviDor.Hmi.TextLibrary;
using HmiAlertAndEventItemModel = FenviDor.Hmi.Models.Configurations.AlertAndEvent.AlertAndEventItemModel;

namespace AlertAndEventRendering
{
    class AlertAndEventPartRenderer : ComponentPartRenderer
    {
        /// <summary>
        /// Runs are gathered item by item: each item's title runs come before its content runs, and
        /// items follow the order that GetCurrentEventItems returns. Items with IsVisible false add
        /// nothing.
        /// </summary>
        public override IEnumerable<FontRun> GetAlertTextRuns(IGraphicModel component, ServiceHost buildContext)
        {
            var alertAndEventComponent = component.Cast<AlertAndEventModel>();

            var result = new List<FontRun>();

            // 确定所有的告警
            foreach (var item in alertAndEventComponent.NormalInfo.GetCurrentEventItems().Where(item => item.IsVisible))
            {
                // The component-level flag chooses the language path. When it is set, only the
                // language with Id 1 is used for both the title and the content, and the other
                // configured languages are ignored.
                if (alertAndEventComponent.NormalInfo.IsLanguageIndependent)
                {
                    result.AddRange(CreateTitleZoneForDefaultLanguage(buildContext, alertAndEventComponent, item));
                    result.AddRange(CreateZoneForDefaultLanguage(buildContext, item, alertAndEventComponent));
                }
                else
                {
                    result.AddRange(CreateTitleZone(buildContext, alertAndEventComponent, item));
                    result.AddRange(CreateZoneForLanguages(buildContext, item, alertAndEventComponent));
                }
            }
            return result;
        }

        /// <summary>
        /// Yields at most one run. The language with Id 1 is looked up before the font map is
        /// checked, so First throws if no such language is configured, even when TitleFont has an
        /// entry for key 1.
        /// </summary>
        private static IEnumerable<FontRun> CreateTitleZoneForDefaultLanguage(ServiceHost buildContext, AlertAndEventModel info,
            AlertAndEventItemModel item)
        {
            if (!info.NormalInfo.ShowCurrentTitle())
            {
                yield break;
            }

            var language = buildContext.Services.LanguageConfig.Languages.First(t => t.Id == 1);
            if (info.NormalInfo.TitleFont.ContainsKey(1))
            {
                var font = info.NormalInfo.TitleFont[1];
                // GetDefaultTitleText does not use the font argument; the text always comes from
                // language 1.
                var title = GetDefaultTitleText(item, buildContext, font);
                if (!StringExtension.IsNullOrEmpty(title))
                {
                    yield return new FontRun(font, title);
                }
            }
            else
            {
                var title = GetDefaultTitleText(item, buildContext, language.Font);
                if (!StringExtension.IsNullOrEmpty(title))
                {
                    yield return new FontRun((IReadonlyFont)language.Font, title);
                }
            }
        }

        /// <summary>
        /// Yields up to one title run per configured language, in the order of the Languages
        /// collection. A language whose title text resolves to null or empty is skipped rather than
        /// given an empty run.
        /// </summary>
        private static IEnumerable<FontRun> CreateTitleZone(ServiceHost buildContext, AlertAndEventModel info,
            AlertAndEventItemModel item)
        {
            if (!info.NormalInfo.ShowCurrentTitle())
            {
                yield break;
            }

            foreach (IReadonlyLanguageConfigItem language in buildContext.Services.LanguageConfig.Languages)
            {
                if (info.NormalInfo.TitleFont.ContainsKey(language.Id))
                {
                    var font = info.NormalInfo.TitleFont[language.Id];
                    var title = GetTitleText(item, buildContext, language.Id);
                    if (!StringExtension.IsNullOrEmpty(title))
                    {
                        yield return new FontRun(font, title);
                    }
                }
                else
                {
                    var title = GetTitleText(item, buildContext, language.Id);
                    if (!StringExtension.IsNullOrEmpty(title))
                    {
                        yield return new FontRun((IReadonlyFont)language.Font, title);
                    }
                }
            }
        }

        /// <summary>
        /// The status font map comes from GetStatusSet, so it is either the list fonts or the title
        /// fonts. If that map has no entry for key 1, the language's own font is used. As in the
        /// title path, First throws when language 1 is missing.
        /// </summary>
        private static IEnumerable<FontRun> CreateZoneForDefaultLanguage(ServiceHost buildContext, AlertAndEventItemModel item,
            AlertAndEventModel info)
        {
            var result = new List<FontRun>();
            IDictionary<int, FontModel> statusSet = GetStatusSet(info);
            var language = buildContext.Services.LanguageConfig.Languages.First(t => t.Id == 1);
            result.AddRange(statusSet.ContainsKey(1)
                                ? CreateZone(buildContext, item, info, statusSet[1], 1)
                                : CreateZone(buildContext, item, info, language.Font, 1));
            return result;
        }

        private static IEnumerable<FontRun> CreateZoneForLanguages(ServiceHost buildContext, AlertAndEventItemModel item,
            AlertAndEventModel info)
        {
            var result = new List<FontRun>();
            IDictionary<int, FontModel> statusSet = GetStatusSet(info);

            foreach (IReadonlyLanguageConfigItem language in buildContext.Services.LanguageConfig.Languages) // 添加多语言对应的文本序列
            {
                // A key that maps to null falls back to the language font here, just like a key
                // that is absent.
                FontModel f = statusSet.ContainsKey(language.Id) ? statusSet[language.Id] : null;
                result.AddRange(f != null
                                    ? CreateZone(buildContext, item, info, f, language.Id)
                                    : CreateZone(buildContext, item, info, language.Font, language.Id));
            }

            return result;
        }

        /// <summary>
        /// The font arrives as object and is cast to IReadonlyFont only where a run is built. A
        /// type outside the listed cases returns null.
        /// </summary>
        private static IEnumerable<FontRun> CreateZone(ServiceHost buildContext, AlertAndEventItemModel item,
            AlertAndEventModel alertAndEventComponent, object font, int languageSn)
        {
            var beginGroup = alertAndEventComponent.NormalInfo.DisplayGroupBegin;
            var endGroup = alertAndEventComponent.NormalInfo.DisplayGroupEnd;
            switch (item.AlertAndEventType)
            {
                case AlertAndEventTypes.CustomString:
                    {
                        // Custom strings gather text from every configured alert item whose group
                        // serial id lies between the component's DisplayGroupBegin and
                        // DisplayGroupEnd.
                        return CreateCustomZone(buildContext, beginGroup, endGroup, font, languageSn, alertAndEventComponent.NormalInfo.IsLanguageIndependent);
                    }
                case AlertAndEventTypes.AlarmStateResume:
                case AlertAndEventTypes.AlarmToConfirm:
                case AlertAndEventTypes.AlarmStateConfirm:
                    // All three state types yield the same set of state texts, built from the
                    // component's normal settings and not from the item.
                    return CreateTriggerZone(buildContext, alertAndEventComponent, font, languageSn, alertAndEventComponent.NormalInfo.IsLanguageIndependent);
                case AlertAndEventTypes.AlarmNumber:
                case AlertAndEventTypes.ALarmLevel:
                case AlertAndEventTypes.AlarmToConfirmNumber:
                case AlertAndEventTypes.AlarmAcknowledgeNumber:
                case AlertAndEventTypes.AlarmIndication:
                case AlertAndEventTypes.AlarmDevice:
                case AlertAndEventTypes.AlarmIndicationDevice:
                case AlertAndEventTypes.AlarmDetail:
                case AlertAndEventTypes.AlarmTriggerTime:
                case AlertAndEventTypes.AlarmResumeTime:
                case AlertAndEventTypes.ShiftAlarmsTotal:
                case AlertAndEventTypes.ShiftBoolAlarmsTotal:
                    {
                        // These fields show runtime values, so the item does not supply the text.
                        // A fixed set of digits, letters and symbols stands for what they can
                        // render.
                        return new[]
                               {
                                   new FontRun((IReadonlyFont)font,
                                                   "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz+.-:/*%")
                               };
                    }
                case AlertAndEventTypes.ALarmMessagDisplayTime:
                    {
                        // The display-time field only needs the two letters given here.
                        return new[] { new FontRun((IReadonlyFont)font, "sS") };
                    }
            }
            return null;
        }

        #region 获取命令文本或者自定义文本
        /// <summary>
        /// Title text is read with language 1. When UseLabel is false, it comes from the text
        /// library entry TitleDescriptionId with status 0. Otherwise it is looked up in the item's
        /// own per-language TitleDescription dictionary.
        /// </summary>
        private static string GetDefaultTitleText(AlertAndEventItemModel item, ServiceHost buildContext, object font)
        {
            if (!item.UseLabel)
            {
                return GetTextFromLibrary(buildContext, 1, 0, item.TitleDescriptionId);
            }

            return GetStringByItemFormList(item.TitleDescription, 1);
        }

        /// <summary>
        /// Same choice as GetDefaultTitleText, but for the given language number. A missing label
        /// for that language returns null, and the caller then drops the title.
        /// </summary>
        private static string GetTitleText(AlertAndEventItemModel item, ServiceHost buildContext, int languageSn)
        {
            if (!item.UseLabel)
            {
                return GetTextFromLibrary(buildContext, languageSn, 0, item.TitleDescriptionId);
            }

            return GetStringByItemFormList(item.TitleDescription, languageSn);
        }

        /// <summary>
        /// 从列表中获取对应项目的字符串
        /// </summary>
        /// <param name="d"></param>
        /// <param name="languageSn"></param>
        /// <returns></returns>
        private static string GetStringByItemFormList(IDictionary<int, string> d, int languageSn)
        {
            // Returns null when the language has no entry instead of throwing. Callers filter
            // these nulls out before building runs.
            return d.ContainsKey(languageSn) ? d[languageSn] : null;
        }

        /// <summary>
        /// 获取自定义的文本
        /// </summary>
        /// <param name="item">条目</param>
        /// <param name="buildContext">文本库文件</param>
        /// <param name="languageSn">语言序列</param>
        /// <param name="status">语言的状态</param>
        /// <returns></returns>
        private static string GetText(HmiAlertAndEventItemModel item, ServiceHost buildContext, int languageSn, int status)
        {
            // Unlike the titles, configured items pass their own TextItemStatusID to the text
            // library instead of status 0.
            if (item.IsUseTextLib)
            {
                return GetTextFromLibrary(buildContext, languageSn, status, item.TextItemID);
            }

            return FindLableTextString(item, languageSn);
        }

        /// <summary>
        /// 从列表中获取对应项目的字符串
        /// </summary>
        /// <param name="item"></param>
        /// <param name="languageSn"></param>
        /// <returns></returns>
        private static string FindLableTextString(HmiAlertAndEventItemModel item, int languageSn)
        {
            // If several labels share the language key, the first one wins. The label's Value is
            // cast to string, and a missing label gives null.
            LableTextModel label = item.LableTextCollection.FirstOrDefault(t => t.Key == languageSn);
            return label != null ? (string)label.Value : null;
        }

        private static string GetTextFromLibrary(ServiceHost buildContext, int languageSn, int status, Guid textId)
        {
            // The result of TryGetText is cast to string, so a null result passes through as null.
            // Callers treat that as no text.
            return (string)buildContext.Services.TextLibrary.TryGetText(textId, status, languageSn);
        }

        private static IEnumerable<FontRun> CreateCustomZone(ServiceHost buildContext, int beginGroup, int endGroup, object font, int languageSn,
            bool isLanguageIndependent)
        {
            var itemFont = (IReadonlyFont)font;
            // The group range is inclusive. For example, begin 2 and end 5 selects items with
            // group ids 2, 3, 4 and 5, while begin greater than end selects none. If either the
            // item or the component is language independent, language 1 is used.
            var it = from hmiItem in buildContext.Services.Configuration.ActiveComponent.AlertAndEventItems
                     where hmiItem.GroupSerialId >= beginGroup &&
                           hmiItem.GroupSerialId <= endGroup
                     select
                         hmiItem.IsLanguageIndependent | isLanguageIndependent
                             ? GetText(hmiItem, buildContext, 1, hmiItem.TextItemStatusID)
                             : GetText(hmiItem, buildContext, languageSn, hmiItem.TextItemStatusID);

            // The query is deferred, so the configuration is read and the texts are looked up only
            // when the caller enumerates the result. Null and empty strings are dropped.
            return from itemStrings in it
                   where !string.IsNullOrEmpty(itemStrings)
                   select new FontRun(itemFont, itemStrings);
        }

        /// <summary>
        /// In the language-independent case the passed language number is ignored and language 1 is
        /// used. Null or empty state texts are removed before runs are built.
        /// </summary>
        private static IEnumerable<FontRun> CreateTriggerZone(ServiceHost buildContext, AlertAndEventModel info,
            object font, int languageSn, bool isLanguageIndependent)
        {
            var statusFont = (IReadonlyFont)font;
            if (!isLanguageIndependent)
            {
                return GetTriggerZonenTexts(info, buildContext, languageSn)
                    .Where(t => !string.IsNullOrEmpty(t))
                    .Select(status => new FontRun(statusFont, status));
            }

            return GetTriggerZonenTexts(info, buildContext, 1)
                .Where(t => !string.IsNullOrEmpty(t))
                .Select(status => new FontRun(statusFont, status));
        }

        private static IDictionary<int, FontModel> GetStatusSet(AlertAndEventModel info)
        {
            // The list reuses the title font map only when the title is shown and the list font is
            // set to match it. In every other case the separate ListFont map applies.
            return (info.NormalInfo.ShowCurrentTitle() && info.NormalInfo.IsListFontSameAsTitle)
                   ? info.NormalInfo.TitleFont
                   : info.NormalInfo.ListFont;
        }

        private static IEnumerable<string> GetTriggerZonenTexts(AlertAndEventModel info, ServiceHost context, int languageSn)
        {
            #region 报警/事件相关文本控件

            // The cast throws if NormalInfo is not an AlertAndEventNormalModel.
            var normalInfo = (AlertAndEventNormalModel)info.NormalInfo;

            //产生对应的相关文本
            if (normalInfo.UseLabel)
            {
                // Yields up to four strings, in pairs. Trigger and resume come when trigger status
                // is enabled, and confirm and to-confirm come when confirm status is enabled. A
                // missing text is yielded as null and filtered out by the caller.
                if (normalInfo.IsTriggertatusEnabled())
                {
                    yield return GetStringByItemFormList(normalInfo.AlarmStateTriggerText, languageSn);

                    //文本含义：报警状态恢复
                    yield return GetStringByItemFormList(normalInfo.AlarmStateResumeText, languageSn);
                }

                if (normalInfo.IsConfirmStatusEnabled())
                {
                    //文本含义：报警状态确认
                    yield return GetStringByItemFormList(normalInfo.AlarmStateConfirmText, languageSn);

                    //文本含义：需要确认的报警
                    yield return GetStringByItemFormList(normalInfo.AlarmToConfirmText, languageSn);
                }
            }
            else
            {
                // The text-library path yields the same four texts in the same order, read by
                // their ids with status 0.
                if (normalInfo.IsTriggertatusEnabled())
                {
                    yield return GetTextFromLibrary(context, languageSn, 0, normalInfo.AlarmStateTriggerTextId);

                    //文本含义：报警状态恢复
                    yield return GetTextFromLibrary(context, languageSn, 0, normalInfo.AlarmStateResumeTextId);
                }

                if (normalInfo.IsConfirmStatusEnabled())
                {
                    //文本含义：报警状态确认
                    yield return GetTextFromLibrary(context, languageSn, 0, normalInfo.AlarmStateConfirmTextId);

                    //文本含义：需要确认的报警
                    yield return GetTextFromLibrary(context, languageSn, 0, normalInfo.AlarmToConfirmTextId);
                }
            }

            #endregion
        }

        #endregion
    }
}
