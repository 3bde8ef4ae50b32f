/*
 * Turns a control's settings from a build context into an operation-parameter record and into a
 * key code. CreateOperPrm packs safety, enable-condition and focus options into _flag, copies the
 * timing values, and looks up texts, sound and name values through the context's services.
 * ResolveKeyCode checks the control's key id against the project keyboard's settings and then maps
 * it through a fixed table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenviDor.Hmi.Components.Parts.ControlSettingsNew;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models.Device;
using FenviDor.Hmi.Models.Components.Parts.ControlSettingsNew;
using FenviDor.Hmi.ConditionControl;
using FenviDor.Hmi.Models.Components.Common.ConditionControl;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Models.Components.Common.LocalizedLanguage;
using FenviDor.Hmi.Models.Components.Common.Sound;
using FenviDor.HMIWizard.Configurations;
using DeviceHosting;
using BuildContexts;
using TextLibraries;
using Contracts;
using Rules2;
namespace SafetyOperationBuilder
{
	internal static  class SafetyOperationHelper
	{
		public static OperPrm CreateOperPrm (this object obj,object m_builddata, string _widgeType = null, string _addrType = null, string _actiontype = null, string _infoType = null)
		{
			// The arguments arrive as object, so these direct casts throw InvalidCastException
			// when a caller passes another type.
			ControlSettingsData settings = (ControlSettingsData)obj;
			StudioServiceContainer services = (StudioServiceContainer)((BuildContext)m_builddata).Services;
			OperPrm operPrm_0 = new OperPrm();
			if (settings.SafetySettings.IsConfirmBeforeOperation)
			{
				// Each option ORs in its own bit, so they combine: with confirm and record both
				// on, _flag becomes 1 | 2 = 3.
				operPrm_0._flag |= 1u;
			}
			if (settings.SafetySettings.IsRecordOperation)
			{
				operPrm_0._flag |= 2u;
			}
			EffectiveConditionData eff = (EffectiveConditionData)settings.EnableControlSettings.ConditionControl.EffectiveCondition;
			// The cast lets a null condition through, and the null check then leaves bit 16 clear
			// instead of throwing.
			if (eff != null && (eff.IsUserLevel || eff.IsUserPermission) && settings.EnableControlSettings.AutoPopupWindow)
			{
				operPrm_0._flag |= 16u;
			}
			// Bits 64 and 128 are set only for user-type conditions; other types leave them clear
			// whatever the focus or invalid-operation settings say.
			if (settings.EnableControlSettings.ConditionControl.EffectiveType == EffectiveType.User)
			{
				if (settings.IsFocuseConditionInvalid)
				{
					operPrm_0._flag |= 64u;
				}
				if (settings.EnableControlSettings.InvalidOperationType == InvalidOperationType.DisableOperationButtonRestoreAfterOperation)
				{
					operPrm_0._flag |= 128u;
				}
			}
			if (settings.IsFocuseAlawysInvalid)
			{
				operPrm_0._flag |= 32u;
			}
			if (!string.IsNullOrEmpty(_widgeType) || !string.IsNullOrEmpty(_addrType))
			{
				// Set when either a widget type or an address type is given; action and info types
				// alone do not set it.
				Torvoto.BitHelper.SetBitOn(ref operPrm_0._flag, 8);
			}
			// Convert.ToUInt16 throws OverflowException for values outside 0 to 65535, so
			// out-of-range timings stop the build here.
			operPrm_0._minPressTm = Convert.ToUInt16(settings.SafetySettings.MinPressTime);
			// The waiting time is written only when confirmation is on; otherwise the field is 0
			// whatever WaitingTime holds.
			operPrm_0._waitConfirmTm = Convert.ToUInt16(settings.SafetySettings.IsConfirmBeforeOperation ? settings.SafetySettings.WaitingTime : 0u);
			operPrm_0._minOperTm = Convert.ToUInt16(settings.SafetySettings.MinInterval);
			// The operation text is filled only when recording is on. In every other path _opStr
			// keeps the default that the constructor gave it.
			if (settings.SafetySettings.IsRecordOperation && settings.SafetySettings.LocalizedTexts != null)
			{
				LocalizedTextsData localizedTexts = (LocalizedTextsData)settings.SafetySettings.LocalizedTexts;
				if (localizedTexts.UsingType == TextUsingType.OnlyText)
				{
					Guid? localizedTextLibId = localizedTexts.LocalizedTextLibId;
					if (localizedTextLibId.HasValue)
					{
						// A text-only setting with no library id skips this and leaves _opStr
						// unset.
						operPrm_0._opStr = (TStr)((TextLibrary2)services.GetTextLibService()).GetTStr(localizedTextLibId.Value);
					}
				}
				else if (localizedTexts.UsingType == TextUsingType.OnlyVoice && localizedTexts.LocalizedLanguageList != null)
				{
					// Grouping on the pair removes exact duplicates: (1,"A"), (1,"A"), (2,"B")
					// gives {1:"A", 2:"B"}. Two different texts for one language id still make
					// ToDictionary throw ArgumentException.
					Dictionary<int, string> languageTexts = localizedTexts.LocalizedLanguageList.GroupBy((LocalizedLanguageData x) => new { x.LanguageId, x.Text }).ToList().Select(x => new { x.Key.LanguageId, x.Key.Text }).ToDictionary(x => x.LanguageId, x => x.Text);
					operPrm_0._opStr = ((TextLibrary2)services.GetTextLibService()).GetTStr(u1FLD1kVVoibeGSWTtM.LocalizationKeys.G6O1YBfT4U(languageTexts, services.GetTextLibraryData(), services.GetLanguageServiceInstance()));
				}
			}
			SndInf sndPars;
			SoundSettingsData soundSettings = (SoundSettingsData)settings.SoundSettings;
			if (!soundSettings.UseSound)
			{
				// A null sound record, not an empty one, is what marks the operation as silent.
				sndPars = null;
			}
			else
			{
				sndPars = new SndInf();
				sndPars.aud = (AudioInf)((LtngTmuu51umHjVM0M0.AudioInfoProvider)services.GetAudioLibService()).GetAudioInf(soundSettings.Audio);
			}
			operPrm_0._snd = sndPars;
			// A null or empty type string yields 1 instead of a parser call. The same rule holds
			// for the next three names.
			operPrm_0._widgeName = (string.IsNullOrEmpty(_widgeType) ? 1u : ((AddressParser)services.SvEntnGY2i()).SII5ECOroY(_widgeType));
			operPrm_0._actionName = (string.IsNullOrEmpty(_actiontype) ? 1u : ((AddressParser)services.SvEntnGY2i()).SII5ECOroY(_actiontype));
			operPrm_0._addrName = (string.IsNullOrEmpty(_addrType) ? 1u : ((AddressParser)services.SvEntnGY2i()).SII5ECOroY(_addrType));
			operPrm_0._infoName = (string.IsNullOrEmpty(_infoType) ? 1u : ((AddressParser)services.SvEntnGY2i()).SII5ECOroY(_infoType));
			return operPrm_0;
		}
		public static uint ResolveKeyCode (this object obj,object m_builddata)
		{
			ControlSettingsData settings = (ControlSettingsData)obj;
			StudioServiceContainer services = (StudioServiceContainer)((BuildContext)m_builddata).Services;
			KeyboardModel keyboardInfo = ((HMIProjectModel)((IModelHolder)services.GetHmiProjectBuilder()).Model).KeyboardInfo;
			// First throws InvalidOperationException if the project's keyboard id or the control's
			// key id has no matching config. When a key matches, its Id equals settings.KeyId, so
			// this line checks the key and does not change the value.
			int keyId = KeyboardConfigManager.KeyboardConfigs.First((KeyboardConfig t) => t.ID == keyboardInfo.KeyboardID).GetKeyConfigSettings().First((KeyInfo t) => t.Id == settings.KeyId).Id;
			switch (keyId)
			{
			case 112:
				return 3223600u;
			case 113:
				return 3289136u;
			case 114:
				return 3354672u;
			case 115:
				return 3420208u;
			case 116:
				return 3485744u;
			case 117:
				return 3551280u;
			case 118:
				return 3616816u;
			case 119:
				return 3682352u;
			case 120:
				return 3747888u;
			case 121:
				return 3158320u;
			case 122:
				return 3223856u;
			case 123:
				return 3289392u;
			case 50:
				return 97u;
			case 51:
				return 98u;
			case 52:
				return 99u;
			case 53:
				return 100u;
			case 54:
				return 101u;
			case 55:
				return 102u;
			case 56:
				return 103u;
			case 57:
				return 104u;
			case 58:
				return 105u;
			case 59:
				return 106u;
			case 60:
				return 107u;
			case 61:
				return 108u;
			case 62:
				return 109u;
			case 63:
				return 110u;
			case 64:
				return 111u;
			case 65:
				return 112u;
			case 66:
				return 113u;
			case 67:
				return 114u;
			case 68:
				return 115u;
			case 69:
				return 116u;
			case 70:
				return 117u;
			case 71:
				return 118u;
			case 72:
				return 119u;
			case 73:
				return 120u;
			case 74:
				return 121u;
			case 75:
				return 122u;
			case 38:
				return 3223601u;
			case 40:
				return 3289137u;
			case 37:
				return 3354673u;
			case 39:
				return 3420209u;
			case 13:
				return 3485745u;
			case 27:
				return 3551281u;
			case 80:
				return 48u;
			case 81:
				return 49u;
			case 82:
				return 50u;
			case 83:
				return 51u;
			case 84:
				return 52u;
			case 85:
				return 53u;
			case 86:
				return 54u;
			case 87:
				return 55u;
			case 88:
				return 56u;
			case 89:
				return 57u;
			case 90:
				return 46u;
			case 46:
				return 3682353u;
			case 33:
				return 3747889u;
			case 34:
				return 3158321u;
			case 35:
				return 3223857u;
			case 36:
				return 3289393u;
			default:
				// Any key id not listed above maps to 0.
				return 0u;
			}
		}
	}
}
