/*
 * Converts a PLC control configuration model into a PlcBuildContext and, for some control types,
 * an audio, print or capture configuration. ToPlcBuildContext is the entry point: through
 * ApplyControlFlags it reaches BuildControlFlags, which picks a control-type code from
 * ControlType, fills the trigger state QVBpRJXwmk and any type-specific member of the result, and
 * returns the flag word. ToPlcBuildContext then adds the window-open bit 64 and stores the
 * combined word in dBqpsl3Ipb. Registries, lookups and the four trigger sources all come from the
 * build context's Services container. The class holds no fields, and each call builds new result
 * objects.
 */
using System;

namespace PlcControlHelpers
{
	/// <summary>
	/// Most members are one-line typed accessors or pass-through wrappers over object arguments, so
	/// the building logic sits in ToPlcBuildContext, BuildControlFlags and the Compute and Build
	/// methods.
	/// </summary>
	internal static class PlcControlBuilder
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static PlcBuildContext ToPlcBuildContext(this object model, object buildContext)
		{
			// buildContext is checked before any work, so a missing context fails at once with an
			// ArgumentNullException naming the parameter, instead of part-way through building.
			if (buildContext == null)
			{
				throw new ArgumentNullException("buildContext");
			}
			PlcBuildContext result = new PlcBuildContext();
			// flags starts at zero, so after ApplyControlFlags its low bits hold only the
			// control-type code chosen there. Option bits such as 128, 256, 512 and 2048 sit above
			// that code.
			uint flags = 0u;
			flags = ApplyControlFlags(model, buildContext, flags, result);
			// Bit 64 and R0apotl0nx are set only when IsValidOnOpenWindow is true;
			// EffectiveWindowsId is turned into a numeric build id by the window build registry.
			// Example: SwitchWindow with IsOpenBGLight, IsClearAddressWhenChangePage and
			// IsValidOnOpenWindow all true gives 0|2048|128|64 = 2240.
			if (GetIsValidOnOpenWindow(model))
			{
				flags |= 64u;
				result.R0apotl0nx = ResolveWindowBuildId(GetWindowBuildRegistry(GetServices(buildContext)), GetEffectiveWindowId(model));
			}
			// The flag word is stored last, after both the control-type step and the window-open
			// step have added their bits.
			result.dBqpsl3Ipb = flags;
			return result;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static uint ComputeBGLightFlags(object model, uint flags)
		{
			// Normal sets 256 and Warning sets 512. None and any unlisted value leave flags as
			// passed in. Example: BGLightControl with Warning yields 2|512 = 514.
			switch (GetBGLightDisplayType(model))
			{
				case FenviDor.Hmi.Device.BGLightDisplay.None:
					flags |= 0u;
					break;
				case FenviDor.Hmi.Device.BGLightDisplay.Normal:
					flags |= 256u;
					break;
				case FenviDor.Hmi.Device.BGLightDisplay.Warning:
					flags |= 512u;
					break;
			}
			return flags;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static uint BuildControlFlags(object model, object buildContext, uint flags, object result)
		{
			// result arrives as object through ApplyControlFlags. The cast expects the
			// PlcBuildContext created in ToPlcBuildContext and throws InvalidCastException for any
			// other type.
			PlcBuildContext context = (PlcBuildContext)result;
			// Each case ORs in a code: SwitchWindow 0, WriteWindowNumber 1, BGLightControl 2,
			// ProcessMacro 3, SoundControl 4, UserDefined 6, PrintScreen 7, ScreenCapture 8.
			// Because flags arrives as zero, these are whole values in the low bits, not single
			// options. A ControlType with no case leaves flags unchanged and assigns nothing to
			// the context.
			switch (GetControlType(model))
			{
			case FenviDor.Hmi.Device.PLCControlType.SwitchWindow:
				flags |= 0u;
				// These options apply only to SwitchWindow: IsOpenBGLight adds 2048 and
				// IsClearAddressWhenChangePage adds 128 on top of code 0.
				if (GetIsOpenBGLight(model))
				{
					flags |= 2048u;
				}
				if (GetIsClearAddressWhenChangePage(model))
				{
					flags |= 128u;
				}
				// SwitchWindow, WriteWindowNumber and UserDefined build the ControlState here,
				// binding TriggerAddress with the four service sources. They differ only in
				// feu3DYUvLK, which is 1 for SwitchWindow and UserDefined and 0 for
				// WriteWindowNumber.
				context.QVBpRJXwmk = new TimerPartModels.ControlState
				{
					feu3DYUvLK = 1u,
					err3byBgJM = CreateTriggerCondition(GetTriggerAddress(model), GetTriggerSourceO5(GetServices(buildContext)), GetTriggerSourceRgf(GetServices(buildContext)), GetTriggerSourceY6(GetServices(buildContext)), GetTriggerSourceMR(GetServices(buildContext)))
				};
				break;
			case FenviDor.Hmi.Device.PLCControlType.WriteWindowNumber:
				flags |= 1u;
				context.QVBpRJXwmk = new TimerPartModels.ControlState
				{
					feu3DYUvLK = 0u,
					err3byBgJM = CreateTriggerCondition(GetTriggerAddress(model), GetTriggerSourceO5(GetServices(buildContext)), GetTriggerSourceRgf(GetServices(buildContext)), GetTriggerSourceY6(GetServices(buildContext)), GetTriggerSourceMR(GetServices(buildContext)))
				};
				break;
			case FenviDor.Hmi.Device.PLCControlType.BGLightControl:
				flags |= 2u;
				// After its code 2, BGLightControl also folds in the display-type bits from
				// ComputeBGLightFlags.
				flags = UpdateBGLightFlags(model, flags);
				// BGLightControl, ProcessMacro, SoundControl and PrintScreen do not build a
				// ControlState here. Each passes its own model trigger condition, TriggerAddress
				// and the build context to TriggerCombiner, and the result becomes QVBpRJXwmk.
				context.QVBpRJXwmk = CombineTriggerConditions(GetBGLightControlTriggerCondition(model), GetTriggerAddress(model), buildContext);
				break;
			case FenviDor.Hmi.Device.PLCControlType.ProcessMacro:
				flags |= 3u;
				context.QVBpRJXwmk = CombineTriggerConditions(GetProcessMacroTriggerCondition(model), GetTriggerAddress(model), buildContext);
				// The macro is looked up by MacroID in the macro registry from Services, and the
				// result is stored in tyEpx0ykod.
				context.tyEpx0ykod = GetMacroInfo(GetMacroRegistry(GetServices(buildContext)), GetMacroId(model));
				break;
			case FenviDor.Hmi.Device.PLCControlType.SoundControl:
				flags |= 4u;
				context.QVBpRJXwmk = CombineTriggerConditions(GetSoundControlTriggerCondition(model), GetTriggerAddress(model), buildContext);
				// SoundControl stores the result of BuildAudioConfig in f5RpBgCKmC, so the buzzer
				// or audio-file choice is decided there.
				context.f5RpBgCKmC = BuildAudioConfigEntry(model, buildContext);
				break;
			case FenviDor.Hmi.Device.PLCControlType.PrintScreen:
				flags |= 7u;
				context.QVBpRJXwmk = CombineTriggerConditions(GetPrintScreenTriggerCondition(model), GetTriggerAddress(model), buildContext);
				// PrintScreen and ScreenCapture both fill WnIp0ABXQx with a PrintConfig, built by
				// BuildPrintConfig and BuildCaptureConfig respectively.
				context.WnIp0ABXQx = BuildPrintConfigEntry(model, buildContext);
				break;
			case FenviDor.Hmi.Device.PLCControlType.UserDefined:
				flags |= 6u;
				context.QVBpRJXwmk = new TimerPartModels.ControlState
				{
					feu3DYUvLK = 1u,
					err3byBgJM = CreateTriggerCondition(GetTriggerAddress(model), GetTriggerSourceO5(GetServices(buildContext)), GetTriggerSourceRgf(GetServices(buildContext)), GetTriggerSourceY6(GetServices(buildContext)), GetTriggerSourceMR(GetServices(buildContext)))
				};
				break;
			case FenviDor.Hmi.Device.PLCControlType.ScreenCapture:
			{
				flags |= 8u;
				// ScreenCapture differs from the other direct cases: feu3DYUvLK comes from the
				// trigger-mode edge bits, and the binding uses TriggerBitAddress instead of
				// TriggerAddress.
				TimerPartModels.ControlState timerState = new TimerPartModels.ControlState
				{
					feu3DYUvLK = GetTriggerModeFlags(GetTriggerMode(model)),
					err3byBgJM = CreateTriggerCondition(GetTriggerBitAddress(model), GetTriggerSourceO5(GetServices(buildContext)), GetTriggerSourceRgf(GetServices(buildContext)), GetTriggerSourceY6(GetServices(buildContext)), GetTriggerSourceMR(GetServices(buildContext)))
				};
				context.QVBpRJXwmk = timerState;
				// Auto-reset adds 128 on top of the edge bits in feu3DYUvLK. For example,
				// RisingEdge with AutoReset gives 0x10|0x80 = 0x90, which is 144.
				if (GetAutoReset(model))
				{
					timerState.feu3DYUvLK |= ConvertToUInt32(128);
				}
				context.WnIp0ABXQx = BuildCaptureConfigEntry(model, buildContext);
				break;
			}
			}
			return flags;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static uint ComputeTriggerModeFlags(FenviDor.Hmi.Components.Parts.TimerPart.TriggerMode mode)
		{
			// RisingEdge sets 0x10 and FallingEdge sets 0x20. BothEdges is the union of the two,
			// 0x30. Any other mode returns 0, so that capture trigger carries no edge bit.
			uint flags = 0u;
			switch (mode)
			{
			case FenviDor.Hmi.Components.Parts.TimerPart.TriggerMode.RisingEdge:
				flags |= 0x10u;
				break;
			case FenviDor.Hmi.Components.Parts.TimerPart.TriggerMode.BothEdges:
				flags |= 0x30u;
				break;
			case FenviDor.Hmi.Components.Parts.TimerPart.TriggerMode.FallingEdge:
				flags |= 0x20u;
				break;
			}
			return flags;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static AudioConfig BuildAudioConfig(this object model, object buildContext)
		{
			AudioConfig result = new AudioConfig();
			// Any audio type other than Buzzer looks up the audio entry by AudioID in the audio
			// registry and returns at once, without setting EWJWmdGbSI or AlQWKnbpXS.
			if (GetSelectedAudioType(model) != FenviDor.Hmi.Configurations.AudioType.Buzzer)
			{
				result.nJWWYvnlX6 = GetAudioInfo(GetAudioRegistry(GetServices(buildContext)), GetAudioId(model));
				return result;
			}
			// On the buzzer path, bit 1 marks a buzzer and the time is scaled by 10. Example:
			// BuzzerTime 5 gives AlQWKnbpXS = 50 and EWJWmdGbSI = 1.
			result.EWJWmdGbSI |= 1;
			// The product is cast to ushort, so in an unchecked context only its low 16 bits are
			// kept. For example, 6554 * 10 = 65540 becomes 4.
			result.AlQWKnbpXS = (ushort)(GetBuzzerTime(model) * 10);
			// A zero time also sets bit 2, giving EWJWmdGbSI = 3 with AlQWKnbpXS = 0.
			if (GetBuzzerTime(model) == 0)
			{
				result.EWJWmdGbSI |= 2;
			}
			return result;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static PrintConfig BuildPrintConfig(this object model, object buildContext)
		{
			PrintConfig result = new PrintConfig();
			// Only top-to-bottom printing sets bit 64 in Kn2bgyQhDj. Every other direction leaves
			// Kn2bgyQhDj as the PrintConfig constructor set it.
			if (GetSelectedPrintDirection(model) == FenviDor.Hmi.Configurations.PrintDirection.FromTopToBottom)
			{
				result.Kn2bgyQhDj |= 64u;
			}
			return result;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static PrintConfig BuildCaptureConfig(this object model, object buildContext)
		{
			PrintConfig result = new PrintConfig
			{
				Kn2bgyQhDj = GetSwitchMemoryFlags(model)
			};
			// mU5b8rVbj7 holds the capture target: an address binding for Address, or the window
			// build id for WindowId. None matches neither branch and leaves mU5b8rVbj7 as
			// constructed; the flag word from ComputeSwitchMemoryFlags records that case with bit
			// 16.
			if (GetCaptureWindowIdType(model) == FenviDor.Hmi.Configurations.PLCControl.CaptureWindowIdType.Address)
			{
				result.mU5b8rVbj7 = CreateTriggerCondition(GetCaptureWindowAddress(model), GetTriggerSourceO5(GetServices(buildContext)), GetTriggerSourceRgf(GetServices(buildContext)), GetTriggerSourceY6(GetServices(buildContext)), GetTriggerSourceMR(GetServices(buildContext)));
			}
			else if (GetCaptureWindowIdType(model) == FenviDor.Hmi.Configurations.PLCControl.CaptureWindowIdType.WindowId)
			{
				// WindowId is mapped to a build id by the window build registry, passed unchanged
				// through NormalizeUInt32, and turned into an object by CreateWindowHandle.
				result.mU5b8rVbj7 = CreateWindowHandle(NormalizeUInt32(ResolveWindowBuildId(GetWindowBuildRegistry(GetServices(buildContext)), GetWindowId(model))));
			}
			return result;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static uint ComputeSwitchMemoryFlags(object model)
		{
			uint flags = 0u;
			// Single sets 1, Double sets 2 and No sets nothing. Bit 8 is added afterwards whatever
			// the memory type.
			switch (GetExtendedMemoryType(model))
			{
				case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchExtendedMemoryType.Single:
					flags |= 1u;
					break;
				case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchExtendedMemoryType.Double:
					flags |= 2u;
					break;
				case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchExtendedMemoryType.No:
					flags |= 0u;
					break;
			}
			flags |= 8u;
			// Any capture window id type other than None sets 0x40000000; None sets 16. Examples:
			// Double with WindowId gives 2|8|0x40000000 = 0x4000000A, and Single with None gives
			// 1|8|16 = 25.
			if (GetCaptureWindowIdType(model) != FenviDor.Hmi.Configurations.PLCControl.CaptureWindowIdType.None)
			{
				flags |= 1073741824u;
			}
			else
			{
				flags |= 16u;
			}
			return flags;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static uint ApplyControlFlags(object a, object b, uint c, object d)
		{
			// Passes straight through to BuildControlFlags. d must be the PlcBuildContext being
			// filled, and the returned word replaces the caller's flags.
			return BuildControlFlags(a, b, c, d);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static bool GetIsValidOnOpenWindow(object a)
		{
			// This getter and every other model getter below cast to PLCControlModel, so passing
			// any other type throws InvalidCastException.
			return ((FenviDor.Hmi.Models.Configurations.PLCControl.PLCControlModel)a).IsValidOnOpenWindow;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetServices(object a)
		{
			// The registries and trigger sources read below all come from this Services object,
			// which is cast to ServiceContainer by the next accessors.
			return ((BuildContextModels.BuildContext)a).Services;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetWindowBuildRegistry(object a)
		{
			// The member returned here is later cast to WindowBuildProvider by
			// ResolveWindowBuildId.
			return ((BindingSourceModels.ServiceContainer)a).Mqx1U9W364;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static System.Guid GetEffectiveWindowId(object a)
		{
			return ((FenviDor.Hmi.Models.Configurations.PLCControl.PLCControlModel)a).EffectiveWindowsId;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static uint ResolveWindowBuildId(object a, System.Guid b)
		{
			// Serves both the window-open id in ToPlcBuildContext and the WindowId capture target
			// in BuildCaptureConfig.
			return ((WindowBuildProvider)a).GetWindowBuildId(b);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static FenviDor.Hmi.Device.BGLightDisplay GetBGLightDisplayType(object a)
		{
			return ((FenviDor.Hmi.Models.Configurations.PLCControl.PLCControlModel)a).BGLightDisplayType;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static FenviDor.Hmi.Device.PLCControlType GetControlType(object a)
		{
			return ((FenviDor.Hmi.Models.Configurations.PLCControl.PLCControlModel)a).ControlType;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static bool GetIsOpenBGLight(object a)
		{
			return ((FenviDor.Hmi.Models.Configurations.PLCControl.PLCControlModel)a).IsOpenBGLight;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static bool GetIsClearAddressWhenChangePage(object a)
		{
			return ((FenviDor.Hmi.Models.Configurations.PLCControl.PLCControlModel)a).IsClearAddressWhenChangePage;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetTriggerAddress(object a)
		{
			return ((FenviDor.Hmi.Models.Configurations.PLCControl.PLCControlModel)a).TriggerAddress;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetTriggerSourceO5(object a)
		{
			// O5N1rFN8Pw, Rgf1MADah6, Y6i1DgRi6H and MR01u5XruZ are always passed together, in
			// this order, after the address in every CreateTriggerCondition call in this class.
			return ((BindingSourceModels.ServiceContainer)a).O5N1rFN8Pw;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetTriggerSourceRgf(object a)
		{
			return ((BindingSourceModels.ServiceContainer)a).Rgf1MADah6;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetTriggerSourceY6(object a)
		{
			return ((BindingSourceModels.ServiceContainer)a).Y6i1DgRi6H;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetTriggerSourceMR(object a)
		{
			return ((BindingSourceModels.ServiceContainer)a).MR01u5XruZ;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object CreateTriggerCondition(object a, object b, object c, object d, object e)
		{
			// Both the trigger bindings in BuildControlFlags and the capture-address binding in
			// BuildCaptureConfig go through this factory, with the address first.
			return Addressing.AddressBindingFactory.EydeORtg1x(a, b, c, d, e);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static uint UpdateBGLightFlags(object a, uint b)
		{
			return ComputeBGLightFlags(a, b);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetBGLightControlTriggerCondition(object a)
		{
			return ((FenviDor.Hmi.Models.Configurations.PLCControl.PLCControlModel)a).BGLightControlTriggerCondition;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object CombineTriggerConditions(object a, object b, object c)
		{
			// Receives the model's type-specific condition, TriggerAddress and the whole build
			// context. Its result is assigned directly to QVBpRJXwmk.
			return TriggerCombiner.rDGTaqCOfQ(a, b, c);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetProcessMacroTriggerCondition(object a)
		{
			return ((FenviDor.Hmi.Models.Configurations.PLCControl.PLCControlModel)a).ProcessMacroTriggerCondition;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetMacroRegistry(object a)
		{
			return ((BindingSourceModels.ServiceContainer)a).QnY1gIjLQ4;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static System.Guid GetMacroId(object a)
		{
			return ((FenviDor.Hmi.Models.Configurations.PLCControl.PLCControlModel)a).MacroID;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetMacroInfo(object a, System.Guid b)
		{
			// Looks up the macro by Guid in the registry after casting it to MacroRegistry. The
			// result is stored unchanged in tyEpx0ykod.
			return ((MacroRegistry)a).GetMacInf(b);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetSoundControlTriggerCondition(object a)
		{
			return ((FenviDor.Hmi.Models.Configurations.PLCControl.PLCControlModel)a).SoundControlTriggerCondition;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object BuildAudioConfigEntry(object a, object b)
		{
			// Typed as object so the result can be assigned to f5RpBgCKmC without further
			// conversion here.
			return BuildAudioConfig(a, b);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetPrintScreenTriggerCondition(object a)
		{
			return ((FenviDor.Hmi.Models.Configurations.PLCControl.PLCControlModel)a).PrintScreenTriggerCondition;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object BuildPrintConfigEntry(object a, object b)
		{
			return BuildPrintConfig(a, b);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static FenviDor.Hmi.Components.Parts.TimerPart.TriggerMode GetTriggerMode(object a)
		{
			return ((FenviDor.Hmi.Models.Configurations.PLCControl.PLCControlModel)a).TriggerMode;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static uint GetTriggerModeFlags(FenviDor.Hmi.Components.Parts.TimerPart.TriggerMode a)
		{
			return ComputeTriggerModeFlags(a);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetTriggerBitAddress(object a)
		{
			return ((FenviDor.Hmi.Models.Configurations.PLCControl.PLCControlModel)a).TriggerBitAddress;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static bool GetAutoReset(object a)
		{
			return ((FenviDor.Hmi.Models.Configurations.PLCControl.PLCControlModel)a).AutoReset;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static uint ConvertToUInt32(int a)
		{
			// Convert.ToUInt32 throws OverflowException for a negative int. The only caller passes
			// 128.
			return System.Convert.ToUInt32(a);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object BuildCaptureConfigEntry(object a, object b)
		{
			return BuildCaptureConfig(a, b);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static FenviDor.Hmi.Configurations.AudioType GetSelectedAudioType(object a)
		{
			return ((FenviDor.Hmi.Models.Configurations.PLCControl.PLCControlModel)a).SelectedAudioType;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static int GetBuzzerTime(object a)
		{
			return ((FenviDor.Hmi.Models.Configurations.PLCControl.PLCControlModel)a).BuzzerTime;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetAudioRegistry(object a)
		{
			return ((BindingSourceModels.ServiceContainer)a).u8B1W5nYbw;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static System.Guid GetAudioId(object a)
		{
			return ((FenviDor.Hmi.Models.Configurations.PLCControl.PLCControlModel)a).AudioID;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetAudioInfo(object a, System.Guid b)
		{
			// Casts the registry to AudioRegistry before the lookup, so a container member of
			// another type throws InvalidCastException.
			return ((AudioRegistry)a).GetAudioInf(b);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static FenviDor.Hmi.Configurations.PrintDirection GetSelectedPrintDirection(object a)
		{
			return ((FenviDor.Hmi.Models.Configurations.PLCControl.PLCControlModel)a).SelectedPrintDirection;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static uint GetSwitchMemoryFlags(object a)
		{
			// Supplies the whole initial Kn2bgyQhDj word for capture configurations.
			return ComputeSwitchMemoryFlags(a);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static FenviDor.Hmi.Configurations.PLCControl.CaptureWindowIdType GetCaptureWindowIdType(object a)
		{
			return ((FenviDor.Hmi.Models.Configurations.PLCControl.PLCControlModel)a).CaptureWindowIdType;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetCaptureWindowAddress(object a)
		{
			return ((FenviDor.Hmi.Models.Configurations.PLCControl.PLCControlModel)a).CaptureWindowAddress;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static System.Guid GetWindowId(object a)
		{
			return ((FenviDor.Hmi.Models.Configurations.PLCControl.PLCControlModel)a).WindowId;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static uint NormalizeUInt32(uint a)
		{
			// Converting a uint to uint returns the same value, so the build id passes through
			// unchanged.
			return System.Convert.ToUInt32(a);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object CreateWindowHandle(uint a)
		{
			// Returns object, the same type CreateTriggerCondition returns, so either capture
			// branch can assign mU5b8rVbj7.
			return Boxing.PrimitiveBoxer.MdYFk0RaEu(a);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static FenviDor.Hmi.Components.Parts.SwitchPart.SwitchExtendedMemoryType GetExtendedMemoryType(object a)
		{
			return ((FenviDor.Hmi.Models.Configurations.PLCControl.PLCControlModel)a).ExtendedMemoryType;
		}
	}

}
