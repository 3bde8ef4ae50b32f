/*
 * Builds a key-pop state from a keyboard configuration, a build context and a window Guid.
 * BuildKeyPopState creates the state and has ApplyKeyPopSettings and SetKeyPopFlags OR bit flags
 * into YLDQFj7Wrt from the pop-key mode, the keyboard position mode and the pop position. For a
 * pop keyboard it then stores a window build id looked up through the context's services, and in
 * Position mode it also stores the assigned X and Y coordinates as 16-bit values. Each accessor
 * casts its object argument to a concrete type and reads one member, so an argument of another
 * type throws InvalidCastException.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using KeyBoardSettingData = FenviDor.Hmi.Models.Components.Common.Keyboard.KeyBoardSettingData;
using KeyboardConfigData = FenviDor.Hmi.Models.Components.Common.Keyboard.KeyboardConfigData;
using KeyPopPosition = FenviDor.Hmi.Components.Parts.NumericCharPart.KeyPopPosition;
using SettingKeyPosition = FenviDor.Hmi.Components.Parts.NumericCharPart.SettingKeyPosition;
using SettingPopKey = FenviDor.Hmi.Components.Parts.NumericCharPart.SettingPopKey;

namespace KeyboardPopSupport
{
    internal static class KeyPopHelper
    {
        /// <summary>
        /// Flags are set before anything else, so an unhandled enum value throws before any window
        /// lookup. The window id and coordinates are filled only in PopKeyBoard mode, and the
        /// coordinates only when the position mode is Position.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Q7VY5cMYx4EVw7lQgpF.KeyPopState BuildKeyPopState(this object keyboardConfig, object buildContext, Guid windowId)
        {
            Q7VY5cMYx4EVw7lQgpF.KeyPopState state = new Q7VY5cMYx4EVw7lQgpF.KeyPopState();
            ApplyKeyPopSettings(keyboardConfig, state);
            if (GetUsePopKey(keyboardConfig) == SettingPopKey.PopKeyBoard)
            {
                // The id comes from this chain: build context, then its Services, then that host's
                // JPJVoUTind provider, then GetWindowBuildId for the given window.
                state.CamQU35fyi = GetWindowBuildId2(GetBuildProvider(GetServices(buildContext)), windowId);
                if (GetKeyBoardPosition(GetKeyBoardSetting(keyboardConfig)) == SettingKeyPosition.Position)
                {
                    // Both coordinates pass through ToInt16, so a value outside -32768 to 32767
                    // throws OverflowException. For example, an X of 40000 fails instead of
                    // wrapping.
                    state.P9KQY1iTkj = new lTsn6CdeqbGVaKwAyCx.FontShadowSettings
                    {
                        uuIPvm15In = ToInt16(GetAssignedXPosition(GetKeyBoardSetting(keyboardConfig))),
                        DmEPEPAGvx = ToInt16(GetAssignedYPosition(GetKeyBoardSetting(keyboardConfig)))
                    };
                }
            }
            return state;
        }

        /// <summary>
        /// Flag layout as coded: 1 marks a pop keyboard, 4 marks position None and 2 marks
        /// Position. In Fixed mode the horizontal bits are 256 or 512 and the vertical bits are
        /// 4096 or 8192, and TopLeft adds none of them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void SetKeyPopFlags(object keyboardConfig, object keyPopState)
        {
            Q7VY5cMYx4EVw7lQgpF.KeyPopState state = (Q7VY5cMYx4EVw7lQgpF.KeyPopState)keyPopState;

            SettingPopKey usePopKey = GetUsePopKey(keyboardConfig);
            if (usePopKey == SettingPopKey.PopKeyBoard)
            {
                // OR keeps any bits the state already carries.
                state.YLDQFj7Wrt = state.YLDQFj7Wrt | 1u;
            }
            else if (usePopKey != SettingPopKey.None)
            {
                // None leaves the flags untouched. Any value other than None or PopKeyBoard stops
                // the build here.
                throw new InvalidEnumArgumentException(GetUsePopKey(keyboardConfig).ToString());
            }

            // With None there is no keyboard position to encode, so no further bits are added.
            if (GetUsePopKey(keyboardConfig) != SettingPopKey.PopKeyBoard)
            {
                return;
            }

            SettingKeyPosition keyBoardPosition = GetKeyBoardPosition(GetKeyBoardSetting(keyboardConfig));
            switch (keyBoardPosition)
            {
                case SettingKeyPosition.None:
                    state.YLDQFj7Wrt = state.YLDQFj7Wrt | 4u;
                    break;
                case SettingKeyPosition.Fixed:
                    break;
                case SettingKeyPosition.Position:
                    state.YLDQFj7Wrt = state.YLDQFj7Wrt | 2u;
                    break;
                default:
                    throw new InvalidEnumArgumentException(GetKeyBoardPosition(GetKeyBoardSetting(keyboardConfig)).ToString());
            }

            // Only Fixed mode goes on to encode a pop position.
            if (GetKeyBoardPosition(GetKeyBoardSetting(keyboardConfig)) != SettingKeyPosition.Fixed)
            {
                return;
            }

            KeyPopPosition popPosition = GetKeyPopPosition(GetKeyBoardSetting(keyboardConfig));
            switch (popPosition)
            {
                case KeyPopPosition.TopLeft:
                    break;
                case KeyPopPosition.Left:
                    state.YLDQFj7Wrt = state.YLDQFj7Wrt | 4096u;
                    break;
                case KeyPopPosition.BottomLeft:
                    state.YLDQFj7Wrt = state.YLDQFj7Wrt | 8192u;
                    break;
                case KeyPopPosition.Top:
                    state.YLDQFj7Wrt = state.YLDQFj7Wrt | 256u;
                    break;
                // Example: Center with a pop keyboard gives 1 | 256 | 4096 = 4353.
                case KeyPopPosition.Center:
                    state.YLDQFj7Wrt = state.YLDQFj7Wrt | 256u;
                    state.YLDQFj7Wrt = state.YLDQFj7Wrt | 4096u;
                    break;
                case KeyPopPosition.Bottom:
                    state.YLDQFj7Wrt = state.YLDQFj7Wrt | 256u;
                    state.YLDQFj7Wrt = state.YLDQFj7Wrt | 8192u;
                    break;
                case KeyPopPosition.TopRight:
                    state.YLDQFj7Wrt = state.YLDQFj7Wrt | 512u;
                    break;
                case KeyPopPosition.Right:
                    state.YLDQFj7Wrt = state.YLDQFj7Wrt | 512u;
                    state.YLDQFj7Wrt = state.YLDQFj7Wrt | 4096u;
                    break;
                case KeyPopPosition.BottomRight:
                    // Example: BottomRight gives 512 | 8192 = 8704, plus 1 for the pop keyboard,
                    // for 8705.
                    state.YLDQFj7Wrt = state.YLDQFj7Wrt | 512u;
                    state.YLDQFj7Wrt = state.YLDQFj7Wrt | 8192u;
                    break;
                default:
                    // The message joins a fixed prefix with the enum's name, so the unexpected
                    // value shows in the exception text.
                    throw new InvalidOperationException((string)ConcatStrings("KeyPopPosition数据异常:", GetKeyPopPosition(GetKeyBoardSetting(keyboardConfig)).ToString()));
            }
        }

        /// <summary>
        /// Exists only to forward to SetKeyPopFlags, which BuildKeyPopState reaches through here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ApplyKeyPopSettings(object keyboardConfig, object keyPopState)
        {
            SetKeyPopFlags(keyboardConfig, keyPopState);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static SettingPopKey GetUsePopKey(object keyboardConfig)
        {
            return ((KeyboardConfigData)keyboardConfig).UsePopKeyBoard;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetServices(object buildContext)
        {
            return ((ServiceHost.BuildContext)buildContext).Services;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetBuildProvider(object services)
        {
            return ((AddressBook.ServiceHost)services).JPJVoUTind;
        }

        /// <summary>
        /// The uint returned by the provider is stored unchanged in CamQU35fyi.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint GetWindowBuildId2(object provider, Guid windowId)
        {
            return ((DiomA2VjuK1lfYUJGl.WindowBuildInfoProvider)provider).GetWindowBuildId(windowId);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetKeyBoardSetting(object keyboardConfig)
        {
            return ((KeyboardConfigData)keyboardConfig).KeyBoardSetting;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static SettingKeyPosition GetKeyBoardPosition(object keyBoardSetting)
        {
            return ((KeyBoardSettingData)keyBoardSetting).KeyBoardPosition;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetAssignedXPosition(object keyBoardSetting)
        {
            return ((KeyBoardSettingData)keyBoardSetting).AssignedXPosition;
        }

        /// <summary>
        /// System.Convert.ToInt16 is checked and throws OverflowException when the value is out of
        /// range. It does not truncate.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static short ToInt16(int value)
        {
            return System.Convert.ToInt16(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetAssignedYPosition(object keyBoardSetting)
        {
            return ((KeyBoardSettingData)keyBoardSetting).AssignedYPosition;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static KeyPopPosition GetKeyPopPosition(object keyBoardSetting)
        {
            return ((KeyBoardSettingData)keyBoardSetting).KeyPopPosition;
        }

        /// <summary>
        /// Both arguments are cast to string, so passing any other type throws
        /// InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object first, object second)
        {
            return string.Concat((string)first, (string)second);
        }
    }
}
