/*
 * Turns a control's settings data into the parameter record the build emits for an operation, and
 * resolves the panel key code bound to a control. BuildOperParam reads the safety,
 * enable-condition and sound settings of a ControlSettingsData, packs its yes/no options into bits
 * of one flag word, narrows the timing values to 16 bits, and replaces texts, audio and names with
 * library or string-table references. ResolveKeyCode checks the control's key ID against the
 * project's keyboard configuration and translates it through a fixed table. Both methods reach
 * every service through GetServices, so the context argument must be an IBuildContext.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using BuildContexts;
using BuildServices;
using Torvoto;
using FenviDor.Build.Common.Structs;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.ConditionControl;
using FenviDor.Hmi.Models.Components.Common.ConditionControl;
using FenviDor.Hmi.Models.Components.Common.LocalizedLanguage;
using FenviDor.Hmi.Models.Components.Parts.ControlSettingsNew;
using FenviDor.Hmi.Models.Device;
using LocalizationTables;

namespace ControlOperations
{
    /// <summary>
    /// Both public methods are extensions on object and cast their first argument to
    /// ControlSettingsData on use, so any other type fails with InvalidCastException, and null
    /// fails with NullReferenceException at the first property read.
    /// </summary>
    static class ControlSettingsMapper
    {
        /// <summary>
        /// 将ControlSetting的值，转化成操作参数
        /// </summary>
        /// <param name="a">ControlSetting对象</param>
        /// <param name="b">编译上下文</param>
        /// <param name="c">控件名</param>
        /// <param name="f">地址名</param>
        /// <param name="g">动作名</param>
        /// <param name="i">通知信息名</param>
        /// <returns>操作参数</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static OperPrm BuildOperParam(this object a, object b, string c = null, string f = null, string g = null, string i = null)
        {
            // Each flag bit below is set independently. A control that confirms before operating
            // and records operations starts with 1 | 2 = 3.
            OperPrm _o = new OperPrm();
            if ((((ControlSettingsData)a).SafetySettings).IsConfirmBeforeOperation)
            {
                _o._flag |= 1u;
            }
            if ((((ControlSettingsData)a).SafetySettings).IsRecordOperation)
            {
                _o._flag |= 2u;
            }
            // The flag with value 16 needs all three of the following: an EffectiveConditionData
            // condition, a user-level or user-permission check, and AutoPopupWindow. A condition
            // of any other type skips this block.
            if (((ControlSettingsData)a).EnableControlSettings.ConditionControl.EffectiveCondition is EffectiveConditionData _tEffectiveCondition)
            {
                if (_tEffectiveCondition.IsUserLevel || _tEffectiveCondition.IsUserPermission)
                {
                    if (((ControlSettingsData)a).EnableControlSettings.AutoPopupWindow)
                    {
                        _o._flag |= 16u;
                    }
                }
            }
            // The flags with values 64 and 128 are only considered when the effective type is
            // Condition. Under any other type, IsFocuseConditionInvalid and a Hidden
            // invalid-operation type leave the flag unchanged.
            if (((ControlSettingsData)a).EnableControlSettings.ConditionControl.EffectiveType == EffectiveType.Condition)
            {
                if (((ControlSettingsData)a).IsFocuseConditionInvalid)
                {
                    _o._flag |= 64u;
                }
                if (((ControlSettingsData)a).EnableControlSettings.InvalidOperationType == FenviDor.Hmi.Components.Parts.ControlSettingsNew.InvalidOperationType.Hidden)
                {
                    _o._flag |= 128u;
                }
            }
            // Unlike the two flags above, this one does not depend on the effective type.
            if (((ControlSettingsData)a).IsFocuseAlawysInvalid)
            {
                _o._flag |= 32u;
            }
            // Bit 8 is set through BitHelper when a control name or an address name is given. The
            // action and info names play no part here.
            if (!string.IsNullOrEmpty(c) || !string.IsNullOrEmpty(f))
            {
                BitHelper.SetBitOn(ref _o._flag, 8);
            }
            // Convert.ToUInt16 throws OverflowException for values outside 0 to 65535, so these
            // timing settings must fit in 16 bits.
            _o._minPressTm = Convert.ToUInt16((((ControlSettingsData)a).SafetySettings).MinPressTime);
            // The waiting time is kept only when confirmation is enabled. Otherwise 0 is written
            // even if a WaitingTime is configured.
            _o._waitConfirmTm = Convert.ToUInt16((((ControlSettingsData)a).SafetySettings).IsConfirmBeforeOperation ? (((ControlSettingsData)a).SafetySettings).WaitingTime : 0u);
            _o._minOperTm = Convert.ToUInt16((((ControlSettingsData)a).SafetySettings).MinInterval);
            // An operation text is produced only when recording is on and texts exist. Otherwise
            // _opStr keeps the value from the OperPrm constructor.
            if ((((ControlSettingsData)a).SafetySettings).IsRecordOperation && (((ControlSettingsData)a).SafetySettings).LocalizedTexts != null)
            {
                LocalizedTextsData _obj = (((ControlSettingsData)a).SafetySettings).LocalizedTexts;
                // A text-library reference is used only when it carries an ID. A TextLib usage
                // without an ID produces no text, because the list branch requires the
                // LocalizedLanguageList usage type.
                if (_obj.UsingType == TextUsingType.TextLib && _obj.LocalizedTextLibId.HasValue)
                {
                    var _id = _obj.LocalizedTextLibId;
                    _o._opStr = GetServices(b).TextLibraryService().GetTStr(_id.Value);
                }
                else if (_obj.UsingType == TextUsingType.LocalizedLanguageList && _obj.LocalizedLanguageList != null)
                {
                    // Grouping by the (LanguageId, Text) pair drops exact duplicates before the
                    // dictionary is built. For example, (1,"A"), (1,"A"), (2,"B") gives {1:"A",
                    // 2:"B"}, but (1,"A"), (1,"C") makes ToDictionary throw ArgumentException for
                    // the repeated key 1.
                    Dictionary<int, string> _t = _obj.LocalizedLanguageList.GroupBy(lang => new { lang.LanguageId, lang.Text }).ToList().Select(grp => new { LanguageId = grp.Key.LanguageId, Text = grp.Key.Text }).ToDictionary(arg => arg.LanguageId, arg => arg.Text);
                    // The per-language texts are first built into a text-library item using the
                    // library context and language service, then turned into the same kind of
                    // library string reference as the TextLib branch.
                    _o._opStr = GetServices(b).TextLibraryService().GetTStr(LocalizationTableBuilder.ToTextLibItem(_t, GetServices(b).TextLibraryContext(), GetServices(b).LanguageService()));
                }
            }
            if (((ControlSettingsData)a).SoundSettings.UseSound)
            {
                // When sound is enabled, the configured audio is resolved through the audio
                // library service into the record's sound info.
                _o._snd = new SndInf
                {
                    aud = GetServices(b).AudioLibraryService().GetAudioInf(((ControlSettingsData)a).SoundSettings.Audio)
                };
            }
            else
            {
                // A null sound entry marks a control that plays no sound.
                _o._snd = null;
            }
            // Each name is replaced by its index from GetStringIndex. A null or empty name skips
            // the lookup and stores 1. Note the parameter order: c is the control, g the action, f
            // the address and i the info.
            _o._widgeName = string.IsNullOrEmpty(c) ? 1u : GetServices(b).ShutdownService().GetStringIndex(c);
            _o._actionName = string.IsNullOrEmpty(g) ? 1u : GetServices(b).ShutdownService().GetStringIndex(g);
            _o._addrName = string.IsNullOrEmpty(f) ? 1u : GetServices(b).ShutdownService().GetStringIndex(f);
            _o._infoName = string.IsNullOrEmpty(i) ? 1u : GetServices(b).ShutdownService().GetStringIndex(i);
            return _o;
        }
        /// <summary>
        /// 根据控件绑定的按键取得面板键盘的键码
        /// </summary>
        /// <param name="a">ControlSetting对象</param>
        /// <param name="b">编译上下文</param>
        /// <returns>键码，未匹配时为0</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static uint ResolveKeyCode(this object a, object b)
        {
            ControlSettingsData _obj = (ControlSettingsData)a;
            // Stays 0 when the resolved key ID is not listed in the switch below, which matches
            // the documented "no match" result.
            uint _flag = 0u;
            // The keyboard is taken from the current HMI project model, so the result depends on
            // which panel keyboard the project selects.
            KeyboardModel _keyboardInfo = GetServices(b).HmiProjectService().Model.KeyboardInfo;
            // First throws InvalidOperationException if no keyboard config has the project's
            // KeyboardID or if that config has no key with the control's KeyId. When both exist,
            // the ID read back equals _obj.KeyId, so this lookup serves as an existence check.
            var _t = KeyboardConfigManager.KeyboardConfigs.First(t => t.ID == _keyboardInfo.KeyboardID).GetKeyConfigSettings().First(t => t.Id == _obj.KeyId).Id;
            // Each listed key ID maps to one fixed code. Several IDs share nothing but their case;
            // any ID outside the list falls through with the result still 0.
            switch (_t)
            {
                case 112:
                    _flag = 3223600u;
                    break;
                case 113:
                    _flag = 3289136u;
                    break;
                case 114:
                    _flag = 3354672u;
                    break;
                case 115:
                    _flag = 3420208u;
                    break;
                case 116:
                    _flag = 3485744u;
                    break;
                case 117:
                    _flag = 3551280u;
                    break;
                case 118:
                    _flag = 3616816u;
                    break;
                case 119:
                    _flag = 3682352u;
                    break;
                case 120:
                    _flag = 3747888u;
                    break;
                case 121:
                    _flag = 3158320u;
                    break;
                case 122:
                    _flag = 3223856u;
                    break;
                case 123:
                    _flag = 3289392u;
                    break;
                case 50:
                    _flag = 97u;
                    break;
                case 51:
                    _flag = 98u;
                    break;
                case 52:
                    _flag = 99u;
                    break;
                case 53:
                    _flag = 100u;
                    break;
                case 54:
                    _flag = 101u;
                    break;
                case 55:
                    _flag = 102u;
                    break;
                case 56:
                    _flag = 103u;
                    break;
                case 57:
                    _flag = 104u;
                    break;
                case 58:
                    _flag = 105u;
                    break;
                case 59:
                    _flag = 106u;
                    break;
                case 60:
                    _flag = 107u;
                    break;
                case 61:
                    _flag = 108u;
                    break;
                case 62:
                    _flag = 109u;
                    break;
                case 63:
                    _flag = 110u;
                    break;
                case 64:
                    _flag = 111u;
                    break;
                case 65:
                    _flag = 112u;
                    break;
                case 66:
                    _flag = 113u;
                    break;
                case 67:
                    _flag = 114u;
                    break;
                case 68:
                    _flag = 115u;
                    break;
                case 69:
                    _flag = 116u;
                    break;
                case 70:
                    _flag = 117u;
                    break;
                case 71:
                    _flag = 118u;
                    break;
                case 72:
                    _flag = 119u;
                    break;
                case 73:
                    _flag = 120u;
                    break;
                case 74:
                    _flag = 121u;
                    break;
                case 75:
                    _flag = 122u;
                    break;
                case 38:
                    _flag = 3223601u;
                    break;
                case 40:
                    _flag = 3289137u;
                    break;
                case 37:
                    _flag = 3354673u;
                    break;
                case 39:
                    _flag = 3420209u;
                    break;
                case 13:
                    _flag = 3485745u;
                    break;
                case 27:
                    _flag = 3551281u;
                    break;
                case 80:
                    _flag = 48u;
                    break;
                case 81:
                    _flag = 49u;
                    break;
                case 82:
                    _flag = 50u;
                    break;
                case 83:
                    _flag = 51u;
                    break;
                case 84:
                    _flag = 52u;
                    break;
                case 85:
                    _flag = 53u;
                    break;
                case 86:
                    _flag = 54u;
                    break;
                case 87:
                    _flag = 55u;
                    break;
                case 88:
                    _flag = 56u;
                    break;
                case 89:
                    _flag = 57u;
                    break;
                case 90:
                    _flag = 46u;
                    break;
                case 46:
                    _flag = 3682353u;
                    break;
                case 33:
                    _flag = 3747889u;
                    break;
                case 34:
                    _flag = 3158321u;
                    break;
                case 35:
                    _flag = 3223857u;
                    break;
                case 36:
                    _flag = 3289393u;
                    break;
            }
            return _flag;
        }
        /// <summary>
        /// The context must implement IBuildContext. Otherwise the cast throws InvalidCastException.
        /// </summary>
        private static HmiServiceContainer GetServices(object context)
        {
            // Every service lookup in this class goes through this method, and it is called afresh
            // for each service use rather than cached.
            return ((IBuildContext)context).Services;
        }
    }
}
