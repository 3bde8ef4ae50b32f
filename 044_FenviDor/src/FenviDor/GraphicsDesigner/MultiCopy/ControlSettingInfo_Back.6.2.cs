/*
 * Holds static helpers that each cast a loosely typed target to ControlSettingsPropertyInfoDto and
 * assign one field, forward Save calls to TitleSettingInfo and AddressInfo, and wrap reflection
 * and expression-tree factory calls, together with the CSLA business rules for the control setting
 * model. Each rule is tied to one property and reads the rule context's target as
 * ControlSettingInfo_Back. Most rules return early unless the setting is enabled and the matching
 * option flag is on. They then add an error result when a required reference is empty or cannot be
 * found in the owner's project.
 */
using Csla;
using Csla.Rules;
using System;
using System.Linq;
using Torvoto.Core;
using FenviDor.Model;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Components.Parts.ControlSetting;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models;
using FenviDor.Hmi;
using FenviDor.HMI;
using FenviDor.Hmi.Macro;
using FenviDor.Models.HMI;
using Caliburn.Micro;
using Drawing = System.Drawing;
using Windows = System.Windows;
using FenviDor.Components.Parts;
using FenviDor.HMI.Controls;
using FenviDor.GraphicsDesigner.Controls;
using Torvoto.Mvvm;
using System.Linq.Expressions;
using System.Linq;
using FenviDor.Hmi.Components.Parts;
using ICSharpCode.Core;

namespace FenviDor.GraphicsDesigner.MultiCopy
{
    /// <summary>
    /// 控制设置
    /// </summary>
    public partial class ControlSettingInfo_Back : XmlModelBase<ControlSettingInfo_Back>, IControlSettingsPropertyModel
    {
        /// <summary>
        /// Like every setter below, this takes the target as object and casts it directly, so
        /// passing anything other than a ControlSettingsPropertyInfoDto throws
        /// InvalidCastException.
        /// </summary>
        internal static void SetConfirmBeforeOperation(object target, bool value)
        {
            ((ControlSettingsPropertyInfoDto)target).IsConfirmBeforeOperation = value;
        }

        internal static void SetWaitingTime(object target, uint value)
        {
            ((ControlSettingsPropertyInfoDto)target).WaitingTime = value;
        }

        internal static void SetRecordOperation(object target, bool value)
        {
            ((ControlSettingsPropertyInfoDto)target).IsRecordOperation = value;
        }

        /// <summary>
        /// A null value passes through the reference cast unchanged, so the DTO's OperationMsg can
        /// end up null.
        /// </summary>
        internal static void SetOperationMsg(object target, object value)
        {
            ((ControlSettingsPropertyInfoDto)target).OperationMsg = (TitleSettingInfoDto)value;
        }

        /// <summary>
        /// Fills the given dto from the source title settings; the caller supplies both objects,
        /// and nothing is returned.
        /// </summary>
        internal static void SaveOperationMsg(object source, object dto)
        {
            ((TitleSettingInfo)source).Save((TitleSettingInfoDto)dto);
        }

        internal static void SetMinInterval(object target, uint value)
        {
            ((ControlSettingsPropertyInfoDto)target).MinInterval = value;
        }

        internal static void SetTriggerMacroBefore(object target, Guid value)
        {
            ((ControlSettingsPropertyInfoDto)target).TriggerMacroBefore = value;
        }

        internal static void SetTriggerMacroAfter(object target, Guid value)
        {
            ((ControlSettingsPropertyInfoDto)target).TriggerMacroAfter = value;
        }

        internal static void SetIsTriggerMacroBefore(object target, bool value)
        {
            ((ControlSettingsPropertyInfoDto)target).IsTriggerMacroBefore = value;
        }

        internal static void SetIsTriggerMacroAfter(object target, bool value)
        {
            ((ControlSettingsPropertyInfoDto)target).IsTriggerMacroAfter = value;
        }

        internal static void SetIsNoticeBitAddressBefore(object target, bool value)
        {
            ((ControlSettingsPropertyInfoDto)target).IsNoticeBitAddressBefore = value;
        }

        internal static void SetIsNoticeBitAddressAfter(object target, bool value)
        {
            ((ControlSettingsPropertyInfoDto)target).IsNoticeBitAddressAfter = value;
        }

        internal static void SetIsNoticeWordAddressBefore(object target, bool value)
        {
            ((ControlSettingsPropertyInfoDto)target).IsNoticeWordAddressBefore = value;
        }

        internal static void SetIsNoticeWordAddressAfter(object target, bool value)
        {
            ((ControlSettingsPropertyInfoDto)target).IsNoticeWordAddressAfter = value;
        }

        internal static void SetBeforeBitAddress(object target, object value)
        {
            ((ControlSettingsPropertyInfoDto)target).BeforeBitAddress = (AddressInfoDto)value;
        }

        /// <summary>
        /// Unlike SaveOperationMsg, this returns what AddressInfo.Save produces, boxed as object,
        /// so the caller can store the result.
        /// </summary>
        internal static object SaveBitAddress(object source, object dto)
        {
            return ((AddressInfo)source).Save((AddressInfoDto)dto);
        }

        internal static void SetBeforeWordAddress(object target, object value)
        {
            ((ControlSettingsPropertyInfoDto)target).BeforeWordAddress = (AddressInfoDto)value;
        }

        internal static void SetAfterBitAddress(object target, object value)
        {
            ((ControlSettingsPropertyInfoDto)target).AfterBitAddress = (AddressInfoDto)value;
        }

        internal static void SetAfterWordAddress(object target, object value)
        {
            ((ControlSettingsPropertyInfoDto)target).AfterWordAddress = (AddressInfoDto)value;
        }

        /// <summary>
        /// Delegates to the ToDto extension on BitNotifyActionType, which maps the model enum to
        /// its DTO counterpart.
        /// </summary>
        internal static BitNotifyActionTypeDto ToBitNotifyActionTypeDto(BitNotifyActionType actionType)
        {
            return actionType.ToDto();
        }

        internal static void SetWriteValueBefore(object target, double value)
        {
            ((ControlSettingsPropertyInfoDto)target).WriteValueBefore = value;
        }

        internal static void SetWriteValueAfter(object target, double value)
        {
            ((ControlSettingsPropertyInfoDto)target).WriteValueAfter = value;
        }

        internal static void SetVersion(object target, int value)
        {
            ((ControlSettingsPropertyInfoDto)target).Version = value;
        }

        /// <summary>
        /// Turns a runtime handle back into its Type, as used when building expression trees from
        /// token handles.
        /// </summary>
        internal static Type ResolveType(RuntimeTypeHandle handle)
        {
            return Type.GetTypeFromHandle(handle);
        }

        /// <summary>
        /// The name arrives as object and is cast to string, so a non-string name throws
        /// InvalidCastException before the parameter is built.
        /// </summary>
        internal static object CreateParameterExpression(Type type, object name)
        {
            return Expression.Parameter(type, (string)name);
        }

        /// <summary>
        /// Returns a MethodBase, which CreatePropertyExpression then casts to MethodInfo, so
        /// handles passed there must refer to methods rather than constructors.
        /// </summary>
        internal static object ResolveMethodBase(RuntimeMethodHandle handle)
        {
            return System.Reflection.MethodBase.GetMethodFromHandle(handle);
        }

        /// <summary>
        /// Builds a member access from a property accessor method, such as a getter resolved
        /// through ResolveMethodBase, applied to the given instance expression.
        /// </summary>
        internal static object CreatePropertyExpression(object expression, object propertyAccessor)
        {
            return Expression.Property((Expression)expression, (System.Reflection.MethodInfo)propertyAccessor);
        }

        /// <summary>
        /// Wraps the expression in a conversion node to the requested type, for example to box a
        /// value-typed property as object.
        /// </summary>
        internal static object CreateConvertExpression(object expression, Type type)
        {
            return Expression.Convert((Expression)expression, type);
        }

        #region 业务规则

        /// <summary>
        /// 添加业务规则
        /// </summary>
        protected override void AddBusinessRules()
        {

            // The error fires only when all four facts hold together: enabled, EnableType is
            // Normal, and none of the dialog, feedback or notice conditions is set. For example,
            // enabled with Normal and IsNotice true passes; enabled with Normal and all three
            // false fails.
            BusinessRules.AddRule(new Csla.Rules.SimpleRule(EnableTypeProperty, c =>
            {
                var info = (ControlSettingInfo_Back)c.Target;
                if (info.IsEnabled && info.EnableType == ControlSettingsEnableType.Normal && info.Conditions.IsDialog == false && info.Conditions.IsFeedback == false && info.Conditions.IsNotice == false)
                    c.AddErrorResult(EnableTypeProperty, StringParser.Parse("${res:请至少选择一种控制条件。}"));
            }));

            BusinessRules.AddRule(new Csla.Rules.SimpleRule(AudioToPlayProperty, c =>
            {
                // The soft cast yields null for any other target type, and that case is turned
                // into an ArgumentNullException rather than a silent pass.
                var info = c.Target as ControlSettingInfo_Back;
                if (info == null)
                    throw new ArgumentNullException("info");
                // Without an owner there is no project to check the audio against, so the rule
                // does nothing.
                if (!info.HasOwner || !info.IsEnabled || !info.IsPlayAudio)
                    return;
                // An unset audio gets its own message and stops there, so the project lookup below
                // only runs for a real id.
                if (info.AudioToPlay == Guid.Empty)
                {
                    c.AddErrorResult(AudioToPlayProperty, StringParser.Parse("${res:FenviDor.Components.Parts.ControlSettingsPropertyInfo.PleaseChooseAnAudio}"));
                    return;
                }
                // The id must exist in the owning project's audio collection; a deleted or foreign
                // audio yields the second error.
                if (info.Owner.Project.Audios.Contains(info.AudioToPlay) == false)
                    c.AddErrorResult(AudioToPlayProperty, StringParser.Parse("${res:引用的音频文件不存在}"));
            }));

            BusinessRules.AddRule(new Csla.Rules.SimpleRule(OperationMsgProperty, c =>
            {
                var info = (ControlSettingInfo_Back)c.Target;
                // Checked only when a confirmation dialog is enabled; otherwise an empty message
                // is acceptable.
                if (!info.IsEnabled || !info.IsDialog)
                    return;
                // The current UI language decides which translation of the message text is checked
                // for emptiness.
                var selectedLanguageInfo = AppService.Invoke<LanguageInfo>("GetCurrentLanguageInfo");
                string mode;
                var titleStyle = info.OperationMsg;
                // Only the Basic title type carries its own text; any other type skips the lookup
                // and is treated as filled.
                if (titleStyle.TitleType == TitleSettingType.Basic)
                {
                    // If the text item cannot be found, mode stays empty and the rule reports a
                    // missing message.
                    TextItemInfo textItemInfo = AppService.Invoke<TextItemInfo>("HMI.GetTextItemInfoById", titleStyle.DisplayId);
                    if (textItemInfo == null)
                    {
                        mode = "";
                    }
                    else
                    {
                        // Reads only the first text status, which must exist; a missing
                        // translation for the current language counts as empty text.
                        LanguageTextInfo languageText = textItemInfo.TextStatusInfos[0].LanguageTextInfos.FirstOrDefault(x => x.LanguageInfo == selectedLanguageInfo);
                        mode = languageText == null ? "" : languageText.Text;
                    }
                }
                else
                {
                    // Any non-empty placeholder works here, because the check below only tests for
                    // null or empty.
                    mode = "UseLabel";
                }
                // Example: a Basic title whose current-language text is "" leaves mode empty and
                // adds the error; a non-Basic title always passes.
                if (string.IsNullOrEmpty(mode))
                    c.AddErrorResult(OperationMsgProperty, StringParser.Parse("${res:FenviDor.Components.Parts.ControlSettingsPropertyInfo.PleaseEnterOperationMsg}"));
            }));

            // Checks the before-macro reference in the same order as the audio rule: owner,
            // enabled flag, then option flag, then empty id, then existence in the project.
            BusinessRules.AddRule(new Csla.Rules.SimpleRule(TriggerMacroBeforeProperty, c =>
            {
                var info = c.Target as ControlSettingInfo_Back;
                if (info == null)
                    throw new ArgumentNullException("info");
                if (!info.HasOwner || !info.IsEnabled || !info.IsTriggerMacroBefore)
                    return;
                if (info.TriggerMacroBefore == Guid.Empty)
                {
                    // This overload takes no property, so CSLA attaches the message to the rule's
                    // primary property, TriggerMacroBeforeProperty.
                    c.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.ControlSettingsPropertyInfo.PleaseChooseAMacro}"));
                    return;
                }
                if (info.Owner.Project.Macros.Contains(info.TriggerMacroBefore) == false)
                    c.AddErrorResult(StringParser.Parse("${res:引用的宏不存在。}"));
            }));
            // Mirrors the before-macro rule, reading the after-macro flag and id instead.
            BusinessRules.AddRule(new Csla.Rules.SimpleRule(TriggerMacroAfterProperty, c =>
            {
                var info = c.Target as ControlSettingInfo_Back;
                if (info == null)
                    throw new ArgumentNullException("info");
                if (!info.HasOwner || !info.IsEnabled || !info.IsTriggerMacroAfter)
                    return;
                if (info.TriggerMacroAfter == Guid.Empty)
                {
                    c.AddErrorResult(TriggerMacroAfterProperty, StringParser.Parse("${res:FenviDor.Components.Parts.ControlSettingsPropertyInfo.PleaseChooseAMacro}"));
                    return;
                }
                // The id is looked up in the owning project's macro collection, so a macro removed
                // from the project fails here.
                if (info.Owner.Project.Macros.Contains(info.TriggerMacroAfter) == false)
                    c.AddErrorResult(StringParser.Parse("${res:引用的宏不存在。}"));
            }));

            // Requires both the enabled flag and the before-bit notice flag; only then must the
            // address text be non-empty.
            BusinessRules.AddRule(new Csla.Rules.SimpleRule(BeforeBitAddressProperty,
                c =>
                {
                    var info = (ControlSettingInfo_Back)c.Target;
                    // The BeforeBitAddress object itself is dereferenced, so this rule expects it
                    // to be non-null whenever the setting is enabled with this notice on.
                    if (info.IsEnabled && info.IsNoticeBitAddressBefore==true &&string.IsNullOrEmpty( info.BeforeBitAddress.Address))
                        c.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.ControlSettingsPropertyInfo.AddressCannotBeEmpty}"));
                }));

            // This rule does not look at IsEnabled, so it is driven by the before-word notice flag
            // alone.
            BusinessRules.AddRule(new Csla.Rules.SimpleRule(BeforeWordAddressProperty,
                c =>
                {
                    var info = c.Target as ControlSettingInfo_Back;
                    if (info == null)
                        throw new ArgumentNullException("info");
                    if (info.IsNoticeWordAddressBefore==true && string.IsNullOrEmpty(info.BeforeWordAddress.Address))
                        c.AddErrorResult(BeforeWordAddressProperty, "${res:FenviDor.Components.Parts.ControlSettingsPropertyInfo.AddressCannotBeEmpty}");
                }));

            // Driven only by the after-bit notice flag; an empty or null Address string on
            // AfterBitAddress adds the error.
            BusinessRules.AddRule(new Csla.Rules.SimpleRule(AfterBitAddressProperty,
                c =>
                {
                    var info = c.Target as ControlSettingInfo_Back;
                    if (info == null)
                        throw new ArgumentNullException("info");
                    if(info.IsNoticeBitAddressAfter==true && string.IsNullOrEmpty(info.AfterBitAddress.Address))
                        c.AddErrorResult(AfterBitAddressProperty, "${res:FenviDor.Components.Parts.ControlSettingsPropertyInfo.AddressCannotBeEmpty}");
                }));
            // Same check for the after-word address, keyed on IsNoticeWordAddressAfter.
            BusinessRules.AddRule(new Csla.Rules.SimpleRule(AfterWordAddressProperty,
                c =>
                {
                    var info = c.Target as ControlSettingInfo_Back;
                    if (info == null)
                        throw new ArgumentNullException("info");
                    if(info.IsNoticeWordAddressAfter==true && string.IsNullOrEmpty(info.AfterWordAddress.Address))
                        c.AddErrorResult(AfterWordAddressProperty, "${res:FenviDor.Components.Parts.ControlSettingsPropertyInfo.AddressCannotBeEmpty}");
                }));
        }

        #endregion

    }
}
