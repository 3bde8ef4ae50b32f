/*
 * Turns the numeric-char part's setting models into keyboard window settings and keyboard data
 * records. BuildKeyWindowSettings reads `a` as a key-setting model and first packs its pop mode
 * and position choices into a Flags bit mask. Only in the key-relative mode does it also look up a
 * window build id, reaching from `b` through the service host and its container to a registry, and
 * for KeyPopLeft it copies the assigned coordinates. ToKeyBoardData reads a keyboard data model in
 * the same way. Every accessor takes `object` and casts it, so an argument of the wrong type fails
 * with InvalidCastException.
 */
using System;
using System.Runtime.CompilerServices;
using NumericCharPart = FenviDor.Hmi.Components.Parts.NumericCharPart;
namespace NumericCharKeyboard
{
	internal static class NumericCharKeyBinder
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static KeyWindowSettings BuildKeyWindowSettings(this object a, object b)
		{
			KeyWindowSettings result = new KeyWindowSettings();
			// Runs before any early return, so an out-of-range enum value throws here even when
			// the settings would otherwise be returned with no window id.
			ApplyKeySetting(a, result);
			// In KeyAlone mode the result comes back with Flags still at its default and no window
			// id or position assigned.
			if (GetSettingPopKey(a) != NumericCharPart.SettingPopKey.KeyRelativeToKey)
			{
				return result;
			}
			// `b` is cast to ServiceHost, its Services to ServiceContainer, and that Host to
			// WindowBuildRegistry. The registry is then queried with the model's KeyWindowId.
			result.WindowBuildId = ResolveWindowBuildId(GetHostObject(GetServices(b)), GetKeyWindowId(a));
			// FillKeyWindowFlags has already set bit 2 for this same position. Convert.ToInt16
			// throws OverflowException outside -32768..32767, so an X of 40000 aborts the whole
			// build.
			if (GetSettingKeyPosition(a) == NumericCharPart.SettingKeyPosition.KeyPopLeft)
			{
				result.AssignedPosition = new GraphPoint
				{
					X = ToShort(GetAssignedXPosition(a)),
					Y = ToShort(GetAssignedYPosition(a))
				};
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static KeyBoardDataModel ToKeyBoardData(this object a)
		{
			// Stays null unless UseInputOrder is set, so callers must handle a null result.
			KeyBoardDataModel result = null;
			if (!UsesInputOrder(a))
			{
				return result;
			}
			result = new KeyBoardDataModel();
			if (UsesNotInputOrder(a))
			{
				// Bit 1 marks the not-input-order option, and InputOrder is still written below.
				result.Options |= 1u;
			}
			// Convert.ToUInt32 throws OverflowException on a negative order such as -1.
			result.InputOrder = ToUInt(GetInputOrder(a));
			// When UseGroup is false, Group keeps its default value.
			if (UsesGroup(a))
			{
				result.Group = ToUInt(GetGroup(a));
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool UsesInputOrder(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.NumericCharPart.KeyBoardSet.NumericCharKeyBoardData)a).UseInputOrder;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool UsesNotInputOrder(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.NumericCharPart.KeyBoardSet.NumericCharKeyBoardData)a).UseNotInputOrder;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetInputOrder(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.NumericCharPart.KeyBoardSet.NumericCharKeyBoardData)a).InputOrder;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static uint ToUInt(int a)
		{
			return Convert.ToUInt32(a);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool UsesGroup(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.NumericCharPart.KeyBoardSet.NumericCharKeyBoardData)a).UseGroup;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetGroup(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.NumericCharPart.KeyBoardSet.NumericCharKeyBoardData)a).Group;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ApplyKeySetting(object a, object b)
		{
			FillKeyWindowFlags(a, b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void FillKeyWindowFlags(object a, object b)
		{
			// Every bit is OR-ed into the existing Flags, so any bits already set on the settings
			// are kept.
			KeyWindowSettings settings = (KeyWindowSettings)b;
			NumericCharPart.SettingPopKey settingPopKey = GetSettingPopKey(a);
			switch (settingPopKey)
			{
			case NumericCharPart.SettingPopKey.KeyAlone:
				break;
			case NumericCharPart.SettingPopKey.KeyRelativeToKey:
				settings.Flags |= 1u;
				break;
			default:
				// Only the two listed modes are accepted. Any other value throws with the value's
				// name appended to the message.
				throw new InvalidOperationException((string)ConcatStrings("SettingPopKey数据异常:", GetSettingPopKey(a).ToString()));
			}
			// Position flags apply only when the pop window is placed relative to the key.
			if (GetSettingPopKey(a) != NumericCharPart.SettingPopKey.KeyRelativeToKey)
			{
				return;
			}
			NumericCharPart.SettingKeyPosition settingKeyPosition = GetSettingKeyPosition(a);
			// KeyIsNothing adds 4 and KeyPopLeft adds 2, and both stop at the check below. KeyDown
			// adds nothing but goes on to the pop-direction choice.
			switch (settingKeyPosition)
			{
			case NumericCharPart.SettingKeyPosition.KeyIsNothing:
				settings.Flags |= 4u;
				break;
			case NumericCharPart.SettingKeyPosition.KeyDown:
				break;
			case NumericCharPart.SettingKeyPosition.KeyPopLeft:
				settings.Flags |= 2u;
				break;
			default:
				throw new InvalidOperationException((string)ConcatStrings("SettingKeyPosition数据异常:", GetSettingKeyPosition(a).ToString()));
			}
			if (GetSettingKeyPosition(a) != NumericCharPart.SettingKeyPosition.KeyDown)
			{
				return;
			}
			// A horizontal bit (256 left, 512 right) combines with a vertical bit (4096 up, 8192
			// down), and PopCenter sets neither. For example, PopRightUp gives 512|4096 = 4608.
			// Together with bit 1 from the key-relative mode, Flags becomes 4609.
			NumericCharPart.KeyPopPosition keyPopPosition = GetKeyPopPosition(a);
			switch (keyPopPosition)
			{
			case NumericCharPart.KeyPopPosition.PopCenter:
				break;
			case NumericCharPart.KeyPopPosition.PopUp:
				settings.Flags |= 4096u;
				break;
			case NumericCharPart.KeyPopPosition.PopDown:
				settings.Flags |= 8192u;
				break;
			case NumericCharPart.KeyPopPosition.PopLeft:
				settings.Flags |= 256u;
				break;
			case NumericCharPart.KeyPopPosition.PopLeftUp:
				settings.Flags |= 256u | 4096u;
				break;
			case NumericCharPart.KeyPopPosition.PopLeftDown:
				settings.Flags |= 256u | 8192u;
				break;
			case NumericCharPart.KeyPopPosition.PopRight:
				settings.Flags |= 512u;
				break;
			case NumericCharPart.KeyPopPosition.PopRightUp:
				settings.Flags |= 512u | 4096u;
				break;
			case NumericCharPart.KeyPopPosition.PopRightDown:
				settings.Flags |= 512u | 8192u;
				break;
			default:
				throw new InvalidOperationException((string)ConcatStrings("KeyPopPosition数据异常:", GetKeyPopPosition(a).ToString()));
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static NumericCharPart.SettingPopKey GetSettingPopKey(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.NumericCharPart.KeySetting.NumericCharKeySettingPropertyModel)a).SettingPopKey;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetServices(object a)
		{
			return ((ServiceHosting.ServiceHost)a).Services;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetHostObject(object a)
		{
			return ((ChannelSourceModels.ServiceContainer)a).Host;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Guid GetKeyWindowId(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.NumericCharPart.KeySetting.NumericCharKeySettingPropertyModel)a).KeyWindowId;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static uint ResolveWindowBuildId(object a, Guid b)
		{
			return ((WindowBuildRegistry)a).GetWindowBuildId(b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static NumericCharPart.SettingKeyPosition GetSettingKeyPosition(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.NumericCharPart.KeySetting.NumericCharKeySettingPropertyModel)a).SettingKeyPosition;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetAssignedXPosition(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.NumericCharPart.KeySetting.NumericCharKeySettingPropertyModel)a).AssignedXPosition;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static short ToShort(int a)
		{
			// Convert.ToInt16 throws on values that do not fit in a short instead of truncating
			// them.
			return Convert.ToInt16(a);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetAssignedYPosition(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.NumericCharPart.KeySetting.NumericCharKeySettingPropertyModel)a).AssignedYPosition;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ConcatStrings(object a, object b)
		{
			// Both arguments are cast to string before concatenation. It is used only to build the
			// exception messages above.
			return (string)a + (string)b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static NumericCharPart.KeyPopPosition GetKeyPopPosition(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.NumericCharPart.KeySetting.NumericCharKeySettingPropertyModel)a).KeyPopPosition;
		}
	}
}
