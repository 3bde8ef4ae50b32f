/*
 * Turns one configured keyboard key into a numeric code and writes that code into the device
 * memory of a configuration model. ProcessKey puts the selected key id and the keyboard model into
 * a KeyHandlerState, uses that state's predicates to find the matching keyboard configuration and
 * then the key entry, and reads the key's name. The name goes through one ordered chain of
 * comparisons where the first match sets the code. Letters, digits and the period key get their
 * ASCII codes, while function, arrow, editing and paging keys get fixed hex constants. The result
 * is written at the address the caller passes.
 */
namespace Configuration.Sync
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using FenviDor.Hmi.Models.Device;
    using FenviDor.HMIWizard.Configurations;
    using SegmentTypes;

    internal partial class ConfigSyncer
    {
        /// <summary>
        /// Stops the JIT from inlining this method, so ProcessKey stays its own frame in stack
        /// traces and profiles.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ProcessKey(ConfigurationModel model, int address, int keyId)
        {
            // The state object carries the key id and keyboard model for the predicate delegates
            // built from its methods on the next lines, so both fields must be set before those
            // lookups run.
            KeyHandlerState state = new KeyHandlerState();
            state.selectedKeyId = keyId;
            // description is a member of the class, not a parameter; the explicit cast throws
            // InvalidCastException if GetKeyboardModel returns anything other than a
            // KeyboardModel.
            state.keyboard = (KeyboardModel)GetKeyboardModel(description);

            // Enumerable.First throws InvalidOperationException when no configuration satisfies
            // MatchesKeyboard, so an unknown keyboard stops the method before any memory is
            // written.
            KeyboardConfig keyboardConfig = KeyboardConfigManager.KeyboardConfigs.First(new Func<KeyboardConfig, bool>(state.MatchesKeyboard));
            // The settings are cast to IEnumerable<KeyInfo> so LINQ First can run over them; as
            // above, a key that MatchesKey never accepts throws instead of yielding a default.
            KeyInfo keyInfo = ((IEnumerable<KeyInfo>)keyboardConfig.GetKeyConfigSettings()).First(new Func<KeyInfo, bool>(state.MatchesKey));
            // The key's name, not its id, drives the code selection below.
            string keyName = (string)GetKeyName(keyInfo);

            // Every branch assigns code, including the final else, so it is definitely assigned at
            // the write.
            int code;
            if (StringEquals(keyName, "F1"))
            {
                // Function keys F1 to F12 each map to their own hex constant rather than a
                // character code, and none of these constants equals any other value in the chain.
                code = 0x313030;
            }
            else if (StringEquals(keyName, "F2"))
            {
                code = 0x323030;
            }
            else if (StringEquals(keyName, "F3"))
            {
                code = 0x333030;
            }
            else if (StringEquals(keyName, "F4"))
            {
                code = 0x343030;
            }
            else if (StringEquals(keyName, "F5"))
            {
                code = 0x353030;
            }
            else if (StringEquals(keyName, "F6"))
            {
                code = 0x363030;
            }
            else if (StringEquals(keyName, "F7"))
            {
                code = 0x373030;
            }
            else if (StringEquals(keyName, "F8"))
            {
                code = 0x383030;
            }
            else if (StringEquals(keyName, "F9"))
            {
                code = 0x393030;
            }
            else if (StringEquals(keyName, "F10"))
            {
                code = 0x303130;
            }
            else if (StringEquals(keyName, "F11"))
            {
                code = 0x313130;
            }
            else if (StringEquals(keyName, "F12"))
            {
                code = 0x323130;
            }
            else if (StringEquals(keyName, "a"))
            {
                // Lowercase letters map to their ASCII codes, so "a" gives 97 and "z" gives 122,
                // one more per letter.
                code = 97;
            }
            else if (StringEquals(keyName, "b"))
            {
                code = 98;
            }
            else if (StringEquals(keyName, "c"))
            {
                code = 99;
            }
            else if (StringEquals(keyName, "d"))
            {
                code = 100;
            }
            else if (StringEquals(keyName, "e"))
            {
                code = 101;
            }
            else if (StringEquals(keyName, "f"))
            {
                code = 102;
            }
            else if (StringEquals(keyName, "g"))
            {
                code = 103;
            }
            else if (StringEquals(keyName, "h"))
            {
                code = 104;
            }
            else if (StringEquals(keyName, "i"))
            {
                code = 105;
            }
            else if (StringEquals(keyName, "j"))
            {
                code = 106;
            }
            else if (StringEquals(keyName, "k"))
            {
                code = 107;
            }
            else if (StringEquals(keyName, "l"))
            {
                code = 108;
            }
            else if (StringEquals(keyName, "m"))
            {
                code = 109;
            }
            else if (StringEquals(keyName, "n"))
            {
                code = 110;
            }
            else if (StringEquals(keyName, "o"))
            {
                code = 111;
            }
            else if (StringEquals(keyName, "p"))
            {
                code = 112;
            }
            else if (StringEquals(keyName, "q"))
            {
                code = 113;
            }
            else if (StringEquals(keyName, "r"))
            {
                code = 114;
            }
            else if (StringEquals(keyName, "s"))
            {
                code = 115;
            }
            else if (StringEquals(keyName, "t"))
            {
                code = 116;
            }
            else if (StringEquals(keyName, "u"))
            {
                code = 117;
            }
            else if (StringEquals(keyName, "v"))
            {
                code = 118;
            }
            else if (StringEquals(keyName, "w"))
            {
                code = 119;
            }
            else if (StringEquals(keyName, "x"))
            {
                code = 120;
            }
            else if (StringEquals(keyName, "y"))
            {
                code = 121;
            }
            else if (StringEquals(keyName, "z"))
            {
                code = 122;
            }
            else if (StringEquals(keyName, "0"))
            {
                // Digits likewise use ASCII: "0" gives 48 and "9" gives 57.
                code = 48;
            }
            else if (StringEquals(keyName, "1"))
            {
                code = 49;
            }
            else if (StringEquals(keyName, "2"))
            {
                code = 50;
            }
            else if (StringEquals(keyName, "3"))
            {
                code = 51;
            }
            else if (StringEquals(keyName, "4"))
            {
                code = 52;
            }
            else if (StringEquals(keyName, "5"))
            {
                code = 53;
            }
            else if (StringEquals(keyName, "6"))
            {
                code = 54;
            }
            else if (StringEquals(keyName, "7"))
            {
                code = 55;
            }
            else if (StringEquals(keyName, "8"))
            {
                code = 56;
            }
            else if (StringEquals(keyName, "9"))
            {
                code = 57;
            }
            else if (StringEquals(keyName, ParseValue(GetStringParser(), "${res:KeySetting_Period}")))
            {
                // These names are matched against the text ParseValue returns for a resource
                // placeholder, not the placeholder string itself, and each test gets a new parser
                // from GetStringParser. The period key gives 46, the ASCII code of '.', while the
                // keys after it take hex constants.
                code = 46;
            }
            else if (StringEquals(keyName, ParseValue(GetStringParser(), "${res:KeySetting_DEL}")))
            {
                code = 0x383031;
            }
            else if (StringEquals(keyName, ParseValue(GetStringParser(), "${res:KeySetting_UP}")))
            {
                code = 0x313031;
            }
            else if (StringEquals(keyName, ParseValue(GetStringParser(), "${res:KeySetting_DOWN}")))
            {
                code = 0x323031;
            }
            else if (StringEquals(keyName, ParseValue(GetStringParser(), "${res:KeySetting_LEFT}")))
            {
                code = 0x333031;
            }
            else if (StringEquals(keyName, ParseValue(GetStringParser(), "${res:KeySetting_RIGHT}")))
            {
                code = 0x343031;
            }
            else if (StringEquals(keyName, ParseValue(GetStringParser(), "${res:KeySetting_ENT}")))
            {
                code = 0x353031;
            }
            else if (StringEquals(keyName, ParseValue(GetStringParser(), "${res:KeySetting_ESC}")))
            {
                code = 0x363031;
            }
            else if (StringEquals(keyName, "PageUp"))
            {
                // PageUp, PageDown, End and Home are compared with fixed English names, unlike the
                // resource-resolved names just above.
                code = 0x393031;
            }
            else if (StringEquals(keyName, "PageDown"))
            {
                code = 0x303131;
            }
            else if (StringEquals(keyName, "End"))
            {
                code = 0x313131;
            }
            else if (StringEquals(keyName, "Home"))
            {
                code = 0x323131;
            }
            else
            {
                // A name that matches no branch still produces a write, using a constant that no
                // named key uses.
                code = 0x303030;
            }

            // The chosen code goes into the memory of the model's device at the caller's address,
            // with 1 passed as the third argument.
            WriteMemory(GetDeviceMemory(GetDevice(model)), address, 1, code);
        }
    }
}
