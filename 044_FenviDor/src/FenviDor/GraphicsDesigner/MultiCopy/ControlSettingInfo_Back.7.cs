/*
 * Validation rules for a control's operation settings, each taking a CSLA RuleContext and
 * reporting problems through it. Each rule first gets the ControlSettingInfo_Back target from the
 * context. It returns early when the setting is not enabled or the relevant option is off, and
 * only then checks the chosen value. Audio and macro references are checked in two stages: an
 * empty Guid means nothing was chosen, and any other id is looked up through the project's audio
 * or macro service. The operation message rule resolves static text through the HMI text library
 * in the current language before it tests for blank text.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Torvoto.Core;
using FenviDor.HMI;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Components.Parts.ControlSetting;
using Csla.Rules;
using FenviDor.Components.Parts;
using FenviDor.Model;

namespace FenviDor.GraphicsDesigner.MultiCopy
{
    /// <summary>
    ///     控件的操作设置
    /// </summary>
    public partial class ControlSettingInfo_Back : XmlModelBase<ControlSettingInfo_Back>, IControlSettingsPropertyModel
    {
        #region 业务规则

        [Serializable]
        private sealed partial class ControlSettingRuleValidator
        {
            /// <summary>
            /// Shared singleton; the validator holds no fields, so one instance can serve every
            /// rule registration.
            /// </summary>
            public static readonly ControlSettingRuleValidator Instance = new ControlSettingRuleValidator();

            /// <summary>
            /// Reports an error only when the enable type is Condition and none of the three
            /// visibility conditions (control logic, user level, user permission) is selected; the
            /// error is attached to EnableTypeProperty.
            /// </summary>
            internal void ValidateEnableCondition(RuleContext c)
            {
                // A direct cast, so a target of another type raises InvalidCastException rather
                // than the ArgumentNullException used by the audio and macro rules.
                var info = (ControlSettingInfo_Back)GetRuleTarget(c);
                if (!IsPropertyEnabled(info))
                    return;
                if (GetEnableType(info) != ControlSettingsEnableType.Condition)
                    return;
                var visibility = GetVisibilityInfo(info);
                if (!IsVisibilityControlLogic(visibility) && !IsVisibilityUserLevel(visibility) &&
                    !IsVisibilityUserPermission(visibility))
                {
                    AddPropertyError(c, EnableTypeProperty, ParseResourceString("${res:请至少选择一种控制条件。}"));
                }
            }

            internal void ValidateAudioToPlay(RuleContext c)
            {
                var info = GetRuleTarget(c) as ControlSettingInfo_Back;
                if (info == null)
                    throw new ArgumentNullException("info");
                // Rules that query project services skip models that IsModelReferenced rejects, so
                // no project lookup happens for them.
                if (!IsModelReferenced(info))
                    return;
                if (!IsPropertyEnabled(info) || !IsPlaySound(info))
                    return;
                // Guid.Empty means no audio was picked and leads to the choose-an-audio error; any
                // other id must be found by the project's audio service, otherwise the
                // missing-file error is added.
                if (!AreGuidsEqual(GetAudioToPlay(info), Guid.Empty))
                {
                    // 判断是否存在
                    if (AudioExists(GetAudioService(GetProjectServices(GetProjectContext(info))), GetAudioToPlay(info)))
                        return;
                    AddPropertyError(c, AudioToPlayProperty, ParseResourceString("${res:引用的音频文件不存在}"));
                }
                else
                {
                    AddPropertyError(c, AudioToPlayProperty, ParseResourceString("${res:FenviDor.Components.Parts.ControlSettingsPropertyInfo.PleaseChooseAnAudio}"));
                }
            }

            internal void ValidateOperationMsg(RuleContext c)
            {
                var info = (ControlSettingInfo_Back)GetRuleTarget(c);
                if (!IsPropertyEnabled(info))
                    return;
                if (!IsRecordOperation2(info))
                    return;
                // The filter is bound to the language currently active in the application, so the
                // blank check uses that language's text.
                var languageFilter = new LanguageFilter();
                languageFilter.selectedLanguageInfo = AppService.Invoke<LanguageInfo>("GetCurrentLanguageInfo");
                string defaultName;
                if (GetTitleSettingType(GetOperationMsg(info)) == TitleSettingType.Static)
                {
                    // 获取属性
                    var text = AppService.Invoke<TextItemInfo>("HMI.GetTextItemInfoById", GetTextLibId(GetOperationMsg(info)));
                    if (text == null)
                    {
                        defaultName = "";
                    }
                    else
                    {
                        // Only the first text status is consulted; the name is that status's text
                        // in the current language, or empty when no language entry matches.
                        var statusInfos = (Collection<TextStatusInfo>)GetTextStatusInfos(text);
                        var handlerLanguageTextInfo =
                            ((IEnumerable<LanguageTextInfo>)GetLanguageTextInfos(statusInfos[0])).FirstOrDefault(
                                languageFilter.MatchesSelectedLanguage);
                        defaultName = handlerLanguageTextInfo != null ? (string)GetLanguageText(handlerLanguageTextInfo) : "";
                    }
                }
                else
                {
                    // A non-static title is given a fixed non-blank placeholder, so the blank
                    // check below passes for it.
                    defaultName = "UseLabel";
                }

                // Example: a static title whose text item is not found gives an empty name, and
                // the error is added to OperationMsgProperty.
                if (IsTextBlank(defaultName))
                {
                    AddPropertyError(c, OperationMsgProperty, ParseResourceString("${res:FenviDor.Components.Parts.ControlSettingsPropertyInfo.PleaseEnterOperationMsg}"));
                }
            }

            internal void ValidateTriggerMacroBefore(RuleContext c)
            {
                var info = GetRuleTarget(c) as ControlSettingInfo_Back;
                if (info == null)
                    throw new ArgumentNullException("info");
                if (!IsModelReferenced(info))
                    return;
                if (!IsPropertyEnabled(info))
                    return;
                if (IsTriggerMacroBeforeEnabled(info))
                {
                    if (IsGuidEmpty(GetTriggerMacroBefore(info)))
                    {
                        // The before-macro rule reports both of its errors with AddErrorMessage,
                        // not tied to a property, while the after-macro rule attaches the
                        // empty-selection error to TriggerMacroAfterProperty.
                        AddErrorMessage(c, ParseResourceString("${res:FenviDor.Components.Parts.ControlSettingsPropertyInfo.PleaseChooseAMacro}"));
                    }
                    else
                    {
                        if (!MacroExists(GetMacroService(GetProjectServices(GetProjectContext(info))), GetTriggerMacroBefore(info)))
                        {
                            AddErrorMessage(c, ParseResourceString("${res:引用的宏不存在。}"));
                        }
                    }
                }
            }

            /// <summary>
            /// Same two-stage check as the before-macro rule: an empty Guid means no macro was
            /// chosen, otherwise the project's macro service must still contain the id.
            /// </summary>
            internal void ValidateTriggerMacroAfter(RuleContext c)
            {
                var info = GetRuleTarget(c) as ControlSettingInfo_Back;
                if (info == null)
                    throw new ArgumentNullException("info");
                if (!IsModelReferenced(info))
                    return;
                if (!IsPropertyEnabled(info))
                    return;
                if (IsTriggerMacroAfterEnabled(info))
                {
                    if (AreGuidsEqual(GetTriggerMacroAfter(info), Guid.Empty))
                    {
                        AddPropertyError(c, TriggerMacroAfterProperty, ParseResourceString("${res:FenviDor.Components.Parts.ControlSettingsPropertyInfo.PleaseChooseAMacro}"));
                    }
                    else
                    {
                        if (!MacroExists(GetMacroService(GetProjectServices(GetProjectContext(info))), GetTriggerMacroAfter(info)))
                        {
                            AddErrorMessage(c, ParseResourceString("${res:引用的宏不存在。}"));
                        }
                    }
                }
            }

            /// <summary>
            /// Only the before-operation notice bit address is checked; its abbreviation must not
            /// be empty when that notice is on.
            /// </summary>
            internal void ValidateAddress(RuleContext t)
            {
                var info = (ControlSettingInfo_Back)GetRuleTarget(t);
                if (!IsPropertyEnabled(info))
                    return;
                if (IsNoticeBitAddressBefore2(info))
                {
                    if (IsEmptyText(GetAbbreviation(GetBeforeBitAddress(info))))
                    {
                        AddErrorMessage(t, ParseResourceString("${res:FenviDor.Components.Parts.ControlSettingsPropertyInfo.AddressCannotBeEmpty}"));
                    }
                }
            }
        }
        #endregion
    }
}
