/*
 * Turns a control's settings object into a SessionRecord and resolves the control's bound key to a
 * numeric code, using a service host for text, audio and keyboard lookups. BuildControlModel packs
 * the safety and enable options into bit flags in Timestamp, copies the timing values into Major,
 * Minor and Revision, and fills Payload and Attachment when they are configured. GetKeyCode checks
 * that the key exists in the active keyboard configuration and then maps its id through a fixed
 * table. Both methods cast their object arguments directly, so passing any other type throws
 * InvalidCastException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App.Session;
using Attachments;
using ChannelSourceModels;
using FenviDor.Hmi.Components.Parts.ControlSettingsNew;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.ConditionControl;
using FenviDor.Hmi.Models.Components.Common.ConditionControl;
using FenviDor.Hmi.Models.Components.Common.LocalizedLanguage;
using FenviDor.Hmi.Models.Components.Common.Sound;
using FenviDor.Hmi.Models.Components.Parts.ControlSettingsNew;
using FenviDor.Hmi.Models.Device;
using FenviDor.HMIWizard.Configurations;
using Localization;
using ServiceHosting;

namespace ControlSafetyMapping
{
    internal static class ControlSettingsMapper
    {
        /// <summary>
        /// Each enabled option ORs its own bit into Timestamp. For example,
        /// confirm-before-operation and record-operation together set 1 | 2 = 3, and adding the
        /// always-invalid focus option gives 3 | 32 = 35.
        /// </summary>
        public static SessionRecord BuildControlModel(this object settings, object host)
        {
            var controlSettings = (ControlSettingsData)settings;
            var safetySettings = controlSettings.SafetySettings;
            var enableSettings = controlSettings.EnableControlSettings;
            var conditionControl = enableSettings.ConditionControl;

            var record = new SessionRecord();

            if (safetySettings.IsConfirmBeforeOperation)
            {
                record.Timestamp |= 1u;
            }

            if (safetySettings.IsRecordOperation)
            {
                record.Timestamp |= 2u;
            }

            // A direct cast of null yields null, which lets the null check below handle a missing
            // effective condition. Bit 16 needs a user-level or user-permission condition and the
            // auto-popup option.
            var effectiveCondition = (EffectiveConditionData)conditionControl.EffectiveCondition;
            if (effectiveCondition != null
                && (effectiveCondition.IsUserLevel || effectiveCondition.IsUserPermission)
                && enableSettings.AutoPopupWindow)
            {
                record.Timestamp |= 16u;
            }

            // Bits 64 and 128 are only considered when the effective type is Enable. Bit 32 below
            // is set whatever the type is.
            if (conditionControl.EffectiveType == EffectiveType.Enable)
            {
                if (controlSettings.IsFocuseConditionInvalid)
                {
                    record.Timestamp |= 64u;
                }

                if (enableSettings.InvalidOperationType == InvalidOperationType.Hidden)
                {
                    record.Timestamp |= 128u;
                }
            }

            if (controlSettings.IsFocuseAlawysInvalid)
            {
                record.Timestamp |= 32u;
            }

            // Each of these values goes through Convert.ToUInt16, which throws OverflowException
            // above 65535. For example, a MinPressTime of 70000 makes the whole build fail.
            record.Major = ToUInt16Value(safetySettings.MinPressTime);
            // The waiting time is kept only when confirmation is on; otherwise Minor is 0.
            record.Minor = ToUInt16Value(safetySettings.IsConfirmBeforeOperation ? safetySettings.WaitingTime : 0u);
            record.Revision = ToUInt16Value(safetySettings.MinInterval);

            // Payload is set only when operations are recorded. It is left unchanged if the text
            // type matches neither branch, or if the branch's id or list is missing.
            if (safetySettings.IsRecordOperation && safetySettings.LocalizedTexts != null)
            {
                var localizedTexts = (LocalizedTextsData)safetySettings.LocalizedTexts;
                if (localizedTexts.UsingType == TextUsingType.TextLibrary && localizedTexts.LocalizedTextLibId.HasValue)
                {
                    record.Payload = GetServices(host).TextProvider.GetTStr(localizedTexts.LocalizedTextLibId.Value);
                }
                else if (localizedTexts.UsingType == TextUsingType.MultiLanguage && localizedTexts.LocalizedLanguageList != null)
                {
                    // ToDictionary throws ArgumentException if two entries share a LanguageId, so
                    // each language may appear at most once.
                    Dictionary<int, string> texts = ((IEnumerable<LocalizedLanguageData>)localizedTexts.LocalizedLanguageList)
                        .ToDictionary(language => language.LanguageId, language => language.Text);
                    var services = GetServices(host);
                    record.Payload = services.TextProvider.GetTStr(
                        LocalizedTextFactory.Create(texts, services.TextLibraryId, services.TextSource));
                }
            }

            var soundSettings = controlSettings.SoundSettings;
            // With sound off, Attachment is null; otherwise it carries the audio info the audio
            // service returns for the configured sound.
            record.Attachment = soundSettings.UseSound
                ? new AudioAttachment { AudioInfo = GetServices(host).AudioService.GetAudioInf(soundSettings.Audio) }
                : null;

            return record;
        }

        /// <summary>
        /// Returns 0 for any key id not listed in the switch.
        /// </summary>
        public static uint GetKeyCode(this object settings, object host)
        {
            var controlSettings = (ControlSettingsData)settings;
            var keyboardInfo = (KeyboardModel)((HMIProjectModel)GetServices(host).KeyboardHost.Model).KeyboardInfo;

            // The predicate makes the returned Id equal to controlSettings.KeyId. The lookup
            // therefore only confirms that the key exists in the current keyboard's configuration.
            // Either First call throws InvalidOperationException when no matching keyboard or key
            // is found.
            int keyId = ((IEnumerable<KeyInfo>)KeyboardConfigManager.KeyboardConfigs
                    .First(config => config.ID == keyboardInfo.KeyboardID)
                    .GetKeyConfigSettings())
                .First(key => key.Id == controlSettings.KeyId)
                .Id;

            // Each listed id maps to one fixed code. Several ids map to small values while others
            // map to larger ones, and new keys need a case here or they fall through to 0.
            switch (keyId)
            {
                case 112: return 3223600u;
                case 113: return 3289136u;
                case 114: return 3354672u;
                case 115: return 3420208u;
                case 116: return 3485744u;
                case 117: return 3551280u;
                case 118: return 3616816u;
                case 119: return 3682352u;
                case 120: return 3747888u;
                case 121: return 3158320u;
                case 122: return 3223856u;
                case 123: return 3289392u;
                case 50: return 97u;
                case 51: return 98u;
                case 52: return 99u;
                case 53: return 100u;
                case 54: return 101u;
                case 55: return 102u;
                case 56: return 103u;
                case 57: return 104u;
                case 58: return 105u;
                case 59: return 106u;
                case 60: return 107u;
                case 61: return 108u;
                case 62: return 109u;
                case 63: return 110u;
                case 64: return 111u;
                case 65: return 112u;
                case 66: return 113u;
                case 67: return 114u;
                case 68: return 115u;
                case 69: return 116u;
                case 70: return 117u;
                case 71: return 118u;
                case 72: return 119u;
                case 73: return 120u;
                case 74: return 121u;
                case 75: return 122u;
                case 38: return 3223601u;
                case 40: return 3289137u;
                case 37: return 3354673u;
                case 39: return 3420209u;
                case 13: return 3485745u;
                case 27: return 3551281u;
                case 80: return 48u;
                case 81: return 49u;
                case 82: return 50u;
                case 83: return 51u;
                case 84: return 52u;
                case 85: return 53u;
                case 86: return 54u;
                case 87: return 55u;
                case 88: return 56u;
                case 89: return 57u;
                case 90: return 46u;
                case 46: return 3682353u;
                case 33: return 3747889u;
                case 34: return 3158321u;
                case 35: return 3223857u;
                case 36: return 3289393u;
                default: return 0u;
            }
        }

        /// <summary>
        /// Both public methods reach their services through this cast, so the host must be a
        /// ServiceHost whose Services is a ServiceContainer.
        /// </summary>
        private static ServiceContainer GetServices(object host)
        {
            return (ServiceContainer)((ServiceHost)host).Services;
        }

        private static ushort ToUInt16Value(uint value)
        {
            return Convert.ToUInt16(value);
        }
    }
}
