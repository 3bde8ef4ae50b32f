/*
 * Builds a KeyBdCtr from keyboard configuration data. It encodes the pop-up mode, the positioning
 * mode and the anchor corner into bit flags on _flag. For pop-up keyboards it also records the
 * window's build id from the studio window manager and, for fixed-point placement, the assigned
 * coordinates. The configuration, context and control are passed around as object and cast inside
 * small accessors, so a wrong runtime type surfaces as an InvalidCastException at the first
 * accessor that reads it.
 */
using System;
using System.ComponentModel;
using BuildContexts;
using DeviceHosting;
using WindowLib;
using FenviDor.Hmi.Models.Components.Common.Keyboard;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Build.Common.Structs;

namespace KeyboardControls
{
    internal static class KeyboardHelpers
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static KeyBdCtr CreateKeyboardControl(this object config, object context, Guid windowId)
        {
            KeyBdCtr control = new KeyBdCtr();
            UpdateKeyFlags(config, control);

            // A non-pop-up keyboard returns with only its flags set; _id and _pos are left as the
            // new control holds them.
            if (GetUsePopKeyBoard(config) != NumericCharPart.SettingPopKey.PopKey)
            {
                return control;
            }

            try
            {
                // Resolves context to Services, then to the window manager, then to the build id
                // of windowId. Any exception along this chain is swallowed, so _id keeps whatever
                // value it already had and building continues.
                control._id = QueryWindowBuildId(GetBuildService(GetServices(context)), windowId);
            }
            catch { }

            // Only FixedPoint placement stores coordinates. Free and Bind rely on the flag bits
            // alone.
            if (GetKeyBoardPosition(GetKeyBoardSetting(config)) == NumericCharPart.SettingKeyPosition.FixedPoint)
            {
                // Each int coordinate is narrowed to short. For example, AssignedXPosition 120
                // gives _x = 120, while 40000 would throw from ToShortPosition.
                control._pos = new FenviDor.Build.Common.Structs.Point()
                {
                    _x = ToShortPosition(GetAssignedXPosition(GetKeyBoardSetting(config))),
                    _y = ToShortPosition(GetAssignedYPosition(GetKeyBoardSetting(config)))
                };
            }

            return control;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void UpdateKeyFlags(object config, object control)
        {
            ApplyKeyFlags(config, control);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static NumericCharPart.SettingPopKey GetUsePopKeyBoard(object config)
        {
            return ((KeyboardConfigData)config).UsePopKeyBoard;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetServices(object context)
        {
            return ((BuildContext)context).Services;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetBuildService(object services)
        {
            return ((StudioServiceContainer)services).GetWindowManager();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint QueryWindowBuildId(object registry, Guid windowId)
        {
            return ((WindowBuildRegistry)registry).GetWindowBuildId(windowId);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetKeyBoardSetting(object config)
        {
            return ((KeyboardConfigData)config).KeyBoardSetting;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static NumericCharPart.SettingKeyPosition GetKeyBoardPosition(object setting)
        {
            return ((KeyBoardSettingData)setting).KeyBoardPosition;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetAssignedXPosition(object setting)
        {
            return ((KeyBoardSettingData)setting).AssignedXPosition;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static short ToShortPosition(int value)
        {
            // Convert.ToInt16 throws OverflowException for values outside -32768..32767 instead of
            // truncating them.
            return System.Convert.ToInt16(value);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetAssignedYPosition(object setting)
        {
            return ((KeyBoardSettingData)setting).AssignedYPosition;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static NumericCharPart.KeyPopPosition GetKeyPopPosition(object setting)
        {
            return ((KeyBoardSettingData)setting).KeyPopPosition;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void ApplyKeyFlags(object config, object target)
        {
            KeyBdCtr control = (KeyBdCtr)target;

            // NormalPopKey adds no bit. Any value other than the two known modes throws.
            switch (GetUsePopKeyBoard(config))
            {
                case NumericCharPart.SettingPopKey.NormalPopKey:
                    break;

                case NumericCharPart.SettingPopKey.PopKey:
                    control._flag |= 1u;
                    break;

                default:
                    throw new InvalidEnumArgumentException(GetUsePopKeyBoard(config).ToString());
            }

            // Non-pop-up keyboards stop here, so their positioning settings are never validated.
            if (GetUsePopKeyBoard(config) != NumericCharPart.SettingPopKey.PopKey)
            {
                return;
            }

            // Free sets 4 and FixedPoint sets 2. Bind adds no bit but goes on to anchor encoding.
            switch (GetKeyBoardPosition(GetKeyBoardSetting(config)))
            {
                case NumericCharPart.SettingKeyPosition.Free:
                    control._flag |= 4u;
                    break;

                case NumericCharPart.SettingKeyPosition.Bind:
                    break;

                case NumericCharPart.SettingKeyPosition.FixedPoint:
                    control._flag |= 2u;
                    break;

                default:
                    throw new InvalidEnumArgumentException(GetKeyBoardPosition(GetKeyBoardSetting(config)).ToString());
            }

            // Only Bind placement reads KeyPopPosition.
            if (GetKeyBoardPosition(GetKeyBoardSetting(config)) != NumericCharPart.SettingKeyPosition.Bind)
            {
                return;
            }

            // The anchor is encoded on two axes. Horizontal uses 256 for center and 512 for right,
            // and vertical uses 4096 for center and 8192 for bottom. Left and top are the zero
            // case, so LeftTop adds nothing.
            switch (GetKeyPopPosition(GetKeyBoardSetting(config)))
            {
                case NumericCharPart.KeyPopPosition.LeftTop:
                    break;

                case NumericCharPart.KeyPopPosition.LeftCenter:
                    control._flag |= 4096u;
                    break;

                case NumericCharPart.KeyPopPosition.LeftBottom:
                    control._flag |= 8192u;
                    break;

                case NumericCharPart.KeyPopPosition.CenterTop:
                    control._flag |= 256u;
                    break;

                // Center combines both center bits. With the pop-up bit this gives 1|256|4096 =
                // 4353.
                case NumericCharPart.KeyPopPosition.Center:
                    control._flag |= 256u;
                    control._flag |= 4096u;
                    break;

                case NumericCharPart.KeyPopPosition.CenterBottom:
                    control._flag |= 256u;
                    control._flag |= 8192u;
                    break;

                case NumericCharPart.KeyPopPosition.RightTop:
                    control._flag |= 512u;
                    break;

                case NumericCharPart.KeyPopPosition.RightCenter:
                    control._flag |= 512u;
                    control._flag |= 4096u;
                    break;

                // RightBottom with the pop-up bit gives 1|512|8192 = 8705.
                case NumericCharPart.KeyPopPosition.RightBottom:
                    control._flag |= 512u;
                    control._flag |= 8192u;
                    break;

                default:
                    // The message is a fixed prefix joined with the enum's name. An unrecognized
                    // anchor raises InvalidOperationException, unlike the earlier stages, which
                    // raise InvalidEnumArgumentException.
                    throw new InvalidOperationException((string)ConcatStrings("KeyPopPosition数据异常:", GetKeyPopPosition(GetKeyBoardSetting(config)).ToString()));
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object first, object second)
        {
            // Both arguments are cast to string, so a non-string object throws
            // InvalidCastException.
            return string.Concat((string)first, (string)second);
        }
    }
}
