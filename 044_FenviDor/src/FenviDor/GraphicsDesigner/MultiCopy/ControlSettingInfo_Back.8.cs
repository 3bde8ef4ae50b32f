/*
 * Registers validation rules on one ControlSettingInfo_Back instance. Each static method builds a
 * DelegateRule bound to that instance and a target property, then adds it to the instance. Three
 * rules report an empty notice address when the setting is enabled and the matching notice flag is
 * on. The fourth reports a keyboard id that the current project's device service does not know.
 * The checks read the live property values of the target instance, so each instance needs its own
 * calls.
 */
using Csla;
using Csla.Rules;
using Csla.Rules.CommonRules;
using FenviDor.Components;
using FenviDor.Components.Parts;
using FenviDor.GraphicsDesigner;
using FenviDor.Hmi.Components.Parts.ControlSetting;
using FenviDor.Hmi.Macro;
using FenviDor.Hmi.Services;
using FenviDor.HMI;
using FenviDor.Model;
using FenviDor.Models.HMI;
using ICSharpCode.Core;
using FenviDor.Hmi.Device;

namespace FenviDor.GraphicsDesigner.MultiCopy
{
    public partial class ControlSettingInfo_Back : XmlModelBase<ControlSettingInfo_Back>, IControlSettingsPropertyModel
    {
        #region 通知设置

        /// <summary>
        /// (触发后)检查通知变量是否为空（IsNoticeBitAddressAfterProperty）
        /// </summary>
        /// <param name="instance"></param>
        public static void AddRuleForNoticeBitAddressAfter(ControlSettingInfo_Back instance)
        {
            // The error is reported on IsNoticeBitAddressAfterProperty, the notice flag, not on
            // the address. The trailing arguments name the flag and the after-bit address
            // property.
            DelegateRule rule = new DelegateRule(
                TargetPropertyType.Property,
                instance,
                ControlSettingsPropertyInfo.IsNoticeBitAddressAfterProperty, // target
                (t) =>
                {
                    // The rule's target is the instance, a ControlSettingInfo_Back. Any other type
                    // fails this cast with an InvalidCastException.
                    ControlSettingInfo_Back info = (ControlSettingInfo_Back)t.Target;
                    // Because of the nesting, an error needs all three conditions to hold. A
                    // disabled setting or a cleared flag passes whatever the address holds.
                    if (info.IsEnabled)
                    {
                        if (info.IsNoticeBitAddressAfter)
                        {
                            // IsNullOrEmpty treats both a null and a "" abbreviation as missing.
                            if (string.IsNullOrEmpty(info.AfterBitAddress.Abbreviation))
                            {
                                // StringParser resolves the message text from the resource key
                                // each time the rule fails, rather than storing a fixed string.
                                t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.ControlSettingsPropertyInfo.AddressCannotBeEmpty}"));
                                return;
                            }
                        }
                    }
                },
                ControlSettingsPropertyInfo.IsNoticeBitAddressAfterProperty,
                ControlSettingsPropertyInfo.AfterBitAddressPropertyName
            );
            instance.AddRule(rule);
        }

        /// <summary>
        /// (触发前)检查通知变量是否为空（IsNoticeWordAddressBeforeProperty）
        /// </summary>
        /// <param name="instance"></param>
        public static void AddRuleForNoticeWordAddressBefore(ControlSettingInfo_Back instance)
        {
            // This follows the same pattern as the after-bit rule, but checks the before-trigger
            // word address under IsNoticeWordAddressBeforeProperty.
            DelegateRule rule = new DelegateRule(
                TargetPropertyType.Property,
                instance,
                ControlSettingsPropertyInfo.IsNoticeWordAddressBeforeProperty, // target
                (t) =>
                {
                    ControlSettingInfo_Back info = (ControlSettingInfo_Back)t.Target;
                    if (info.IsEnabled)
                    {
                        if (info.IsNoticeWordAddressBefore)
                        {
                            if (string.IsNullOrEmpty(info.BeforeWordAddress.Abbreviation))
                            {
                                t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.ControlSettingsPropertyInfo.AddressCannotBeEmpty}"));
                                return;
                            }
                        }
                    }
                },
                ControlSettingsPropertyInfo.IsNoticeWordAddressBeforeProperty,
                ControlSettingsPropertyInfo.BeforeWordAddressPropertyName
            );
            instance.AddRule(rule);
        }

        /// <summary>
        /// (触发后)检查通知变量是否为空（IsNoticeWordAddressAfterProperty）
        /// </summary>
        /// <param name="instance"></param>
        public static void AddRuleForNoticeWordAddressAfter(ControlSettingInfo_Back instance)
        {
            // This mirrors the before-word rule for the after-trigger word address. The three
            // notice rules differ only in their flag and address properties.
            DelegateRule rule = new DelegateRule(
                TargetPropertyType.Property,
                instance,
                ControlSettingsPropertyInfo.IsNoticeWordAddressAfterProperty, // target
                (t) =>
                {
                    ControlSettingInfo_Back info = (ControlSettingInfo_Back)t.Target;
                    if (info.IsEnabled)
                    {
                        if (info.IsNoticeWordAddressAfter)
                        {
                            if (string.IsNullOrEmpty(info.AfterWordAddress.Abbreviation))
                            {
                                t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.ControlSettingsPropertyInfo.AddressCannotBeEmpty}"));
                                return;
                            }
                        }
                    }
                },
                ControlSettingsPropertyInfo.IsNoticeWordAddressAfterProperty,
                ControlSettingsPropertyInfo.AfterWordAddressPropertyName
            );
            instance.AddRule(rule);
        }

        #endregion

        /// <summary>
        /// 添加键盘ID可用规则
        /// </summary>
        /// <param name="instance"></param>
        public static void AddRuleForKeyboardId(ControlSettingInfo_Back instance)
        {
            // Unlike the notice rules, this check ignores IsEnabled and depends on project state
            // held outside the instance.
            var rule = new DelegateRule(
                TargetPropertyType.Property,
                instance,
                ControlSettingsPropertyInfo.IsUseKeyboardProperty, // target
                (t) =>
                {
                    ControlSettingInfo_Back info = (ControlSettingInfo_Back)t.Target;
                    // When the keyboard is not used, any KeyId passes.
                    if (!info.IsUseKeyboard)
                    {
                        return;
                    }
                    // When no project is open there is nothing to check against, so the rule
                    // passes instead of failing.
                    if (HmiServices.ProjectService.CurrentProject != null)
                    {
                        // Example: with IsUseKeyboard true, a project open, and a KeyId its device
                        // service does not know, the KeyboardNotExist error is added.
                        if (!HmiServices.ProjectService.CurrentProject.Services.DeviceService.IsExistKeyboardId(info.KeyId))
                        {
                            t.AddErrorResult(StringParser.Parse("${res:KeyboardNotExist}"));
                            return;
                        }
                    }
                },
                ControlSettingsPropertyInfo.AddressAbbrPropertyName);
            instance.AddRule(rule);
        }
    }

}
