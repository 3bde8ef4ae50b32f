/*
 * Validation rule handlers for a copied control setting. Each handler reads the setting from the
 * CSLA rule context and, on failure, adds a localized error message. The three address rules fail
 * only when the setting is enabled, its matching notice flag is set and that address has no
 * abbreviation. The keyboard rule checks the key id against the open project's devices.
 */
using Csla;
using Csla.Rules;
using FenviDor.Components.Parts;
using FenviDor.Hmi.Components.Parts.ControlSetting;
using FenviDor.Hmi.Services;
using FenviDor.Model;
using ICSharpCode.Core;

namespace FenviDor.GraphicsDesigner.MultiCopy
{
    public partial class ControlSettingInfo_Back : XmlModelBase<ControlSettingInfo_Back>, IControlSettingsPropertyModel
    {
        #region 验证规则
        private sealed partial class RuleHandlers
        {
            /// <summary>
            /// All three conditions must hold for an error: a disabled setting, or one with the
            /// before-word notice off, passes even with an empty abbreviation.
            /// </summary>
            internal void ValidateBeforeWordAddress(RuleContext context)
            {
                var info = (ControlSettingInfo_Back)context.Target;
                if (info.IsEnabled && info.IsNoticeWordAddressBefore && string.IsNullOrEmpty(info.BeforeWordAddress.Abbreviation))
                    context.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.ControlSettingsPropertyInfo.AddressCannotBeEmpty}"));
            }

            /// <summary>
            /// Same pattern as the before-word check, applied to the after-bit notice flag and
            /// address.
            /// </summary>
            internal void ValidateAfterBitAddress(RuleContext context)
            {
                var info = (ControlSettingInfo_Back)context.Target;
                if (info.IsEnabled && info.IsNoticeBitAddressAfter && string.IsNullOrEmpty(info.AfterBitAddress.Abbreviation))
                    context.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.ControlSettingsPropertyInfo.AddressCannotBeEmpty}"));
            }

            /// <summary>
            /// Same pattern, applied to the after-word notice flag and address.
            /// </summary>
            internal void ValidateAfterWordAddress(RuleContext context)
            {
                var info = (ControlSettingInfo_Back)context.Target;
                if (info.IsEnabled && info.IsNoticeWordAddressAfter && string.IsNullOrEmpty(info.AfterWordAddress.Abbreviation))
                    context.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.ControlSettingsPropertyInfo.AddressCannotBeEmpty}"));
            }

            internal void ValidateKeyboard(RuleContext context)
            {
                // The target is cast to the enclosing ControlSettingInfo_Back, the object the rule
                // runs on; any other target throws InvalidCastException.
                var info = (ControlSettingInfo_Back)context.Target;
                // With the keyboard unused, the key id is not checked.
                if (!info.IsUseKeyboard)
                    return;
                var project = HmiServices.ProjectService.CurrentProject;
                // With no current project there are no devices to look up, so the rule adds no
                // error.
                if (project == null)
                    return;
                if (!project.Services.DeviceService.IsExistKeyboardId(info.KeyId))
                    context.AddErrorResult(StringParser.Parse("${res:KeyboardNotExist}"));
            }
        }
        #endregion
    }
}
