/*
 * Turns a key id chosen for a system segment into a numeric key code and stores that code in the
 * segment's key map. A KeyboardSelectionMatcher holds the selected key id and the device's
 * keyboard model. Its two predicates pick the matching keyboard configuration first, then the
 * matching KeyInfo inside it. The key's display text is then compared with fixed names and
 * localized resource strings to choose a code, which SetKeyCode writes for the given segment.
 */
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models.Device;
using FenviDor.HMIWizard.Configurations;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace SystemSegmentBuild
{
    internal partial class PropertyAccessors
    {
        /// <summary>
        /// Inlining is turned off for this method. It returns nothing, and its only effect is the
        /// key-code write at the end, so any exception thrown during the lookups leaves obj
        /// unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleKeyPress(SysSeg obj, int seg, int keyId)
        {
            // The matcher gets both fields before it is passed as a predicate below, so both First
            // calls see the selected key id and the keyboard.
            var matcher = new KeyboardSelectionMatcher();
            matcher.selectedKeyId = keyId;
            // The reference cast throws InvalidCastException if GetKeyboardInfo returns an object
            // of some other type.
            matcher.keyboard = (KeyboardModel)GetKeyboardInfo(DeviceInfo);

            // Enumerable.First throws InvalidOperationException when no keyboard configuration
            // matches, or when no key in the chosen configuration matches, so an unknown keyboard
            // or key id stops the method before anything is written. From here on the key's text,
            // not its id, drives the mapping.
            var keyName = (string)GetKeyInfoText(
                ((IEnumerable<KeyInfo>)KeyboardConfigManager.KeyboardConfigs
                    .First(matcher.MatchKeyboardConfig)
                    .GetKeyConfigSettings())
                .First(matcher.MatchKeyInfo));

            // Every path assigns code, because the chain ends in a plain else.
            int code;
            // The names are checked top to bottom and the first equal one wins. For example "c"
            // gives 99 and "F10" gives 3158320, while letters run from 97 to 122 and digits from
            // 48 to 57 in order. Period, DEL, the arrows, ENT and ESC are compared with localized
            // text from the string parser, so those matches follow the current resource strings.
            // F-keys, letters, digits, PageUp, PageDown, End and Home are compared as literal
            // strings. A name that matches no branch falls through to 3158064.
            if (IsStringEqual(keyName, "F1")) code = 3223600;
            else if (IsStringEqual(keyName, "F2")) code = 3289136;
            else if (IsStringEqual(keyName, "F3")) code = 3354672;
            else if (IsStringEqual(keyName, "F4")) code = 3420208;
            else if (IsStringEqual(keyName, "F5")) code = 3485744;
            else if (IsStringEqual(keyName, "F6")) code = 3551280;
            else if (IsStringEqual(keyName, "F7")) code = 3616816;
            else if (IsStringEqual(keyName, "F8")) code = 3682352;
            else if (IsStringEqual(keyName, "F9")) code = 3747888;
            else if (IsStringEqual(keyName, "F10")) code = 3158320;
            else if (IsStringEqual(keyName, "F11")) code = 3223856;
            else if (IsStringEqual(keyName, "F12")) code = 3289392;
            else if (IsStringEqual(keyName, "a")) code = 97;
            else if (IsStringEqual(keyName, "b")) code = 98;
            else if (IsStringEqual(keyName, "c")) code = 99;
            else if (IsStringEqual(keyName, "d")) code = 100;
            else if (IsStringEqual(keyName, "e")) code = 101;
            else if (IsStringEqual(keyName, "f")) code = 102;
            else if (IsStringEqual(keyName, "g")) code = 103;
            else if (IsStringEqual(keyName, "h")) code = 104;
            else if (IsStringEqual(keyName, "i")) code = 105;
            else if (IsStringEqual(keyName, "j")) code = 106;
            else if (IsStringEqual(keyName, "k")) code = 107;
            else if (IsStringEqual(keyName, "l")) code = 108;
            else if (IsStringEqual(keyName, "m")) code = 109;
            else if (IsStringEqual(keyName, "n")) code = 110;
            else if (IsStringEqual(keyName, "o")) code = 111;
            else if (IsStringEqual(keyName, "p")) code = 112;
            else if (IsStringEqual(keyName, "q")) code = 113;
            else if (IsStringEqual(keyName, "r")) code = 114;
            else if (IsStringEqual(keyName, "s")) code = 115;
            else if (IsStringEqual(keyName, "t")) code = 116;
            else if (IsStringEqual(keyName, "u")) code = 117;
            else if (IsStringEqual(keyName, "v")) code = 118;
            else if (IsStringEqual(keyName, "w")) code = 119;
            else if (IsStringEqual(keyName, "x")) code = 120;
            else if (IsStringEqual(keyName, "y")) code = 121;
            else if (IsStringEqual(keyName, "z")) code = 122;
            else if (IsStringEqual(keyName, "0")) code = 48;
            else if (IsStringEqual(keyName, "1")) code = 49;
            else if (IsStringEqual(keyName, "2")) code = 50;
            else if (IsStringEqual(keyName, "3")) code = 51;
            else if (IsStringEqual(keyName, "4")) code = 52;
            else if (IsStringEqual(keyName, "5")) code = 53;
            else if (IsStringEqual(keyName, "6")) code = 54;
            else if (IsStringEqual(keyName, "7")) code = 55;
            else if (IsStringEqual(keyName, "8")) code = 56;
            else if (IsStringEqual(keyName, "9")) code = 57;
            else if (IsStringEqual(keyName, ParseString(GetStringParser(), "${res:KeySetting_Period}"))) code = 46;
            else if (IsStringEqual(keyName, ParseString(GetStringParser(), "${res:KeySetting_DEL}"))) code = 3682353;
            else if (IsStringEqual(keyName, ParseString(GetStringParser(), "${res:KeySetting_UP}"))) code = 3223601;
            else if (IsStringEqual(keyName, ParseString(GetStringParser(), "${res:KeySetting_DOWN}"))) code = 3289137;
            else if (IsStringEqual(keyName, ParseString(GetStringParser(), "${res:KeySetting_LEFT}"))) code = 3354673;
            else if (IsStringEqual(keyName, ParseString(GetStringParser(), "${res:KeySetting_RIGHT}"))) code = 3420209;
            else if (IsStringEqual(keyName, ParseString(GetStringParser(), "${res:KeySetting_ENT}"))) code = 3485745;
            else if (IsStringEqual(keyName, ParseString(GetStringParser(), "${res:KeySetting_ESC}"))) code = 3551281;
            else if (IsStringEqual(keyName, "PageUp")) code = 3747889;
            else if (IsStringEqual(keyName, "PageDown")) code = 3158321;
            else if (IsStringEqual(keyName, "End")) code = 3223857;
            else if (IsStringEqual(keyName, "Home")) code = 3289393;
            else code = 3158064;

            // The chosen code is written for segment seg of obj's key map, and the constant 1 is
            // passed through as it stands.
            SetKeyCode(GetKeys(GetKeyMap(obj)), seg, 1, code);
        }
    }
}
