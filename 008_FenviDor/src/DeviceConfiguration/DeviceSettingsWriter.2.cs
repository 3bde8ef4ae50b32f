/*
 * Turns a selected key of the current keyboard into a numeric key code and passes that code to a
 * register write. ProcessKeyCommand finds the keyboard configuration and then the key entry that
 * the KeyEditState predicates accept, and takes the key's name. GetKeyCode maps that name to a
 * code. It checks the fixed names first, then the resource placeholders after resolving them to
 * text, and falls back to a default code when nothing matches.
 */
namespace DeviceConfiguration
{
    using System.Collections.Generic;
    using System.Linq;
    using FenviDor.HMIWizard.Configurations;
    using FenviDor.Hmi.Models.Device;
    using Registers;

    internal partial class DeviceSettingsWriter
    {
        /// <summary>
        /// GetKeyCode returns this when the key name matches no entry in either table, so an
        /// unknown name still yields a value to write instead of an error.
        /// </summary>
        private const int DefaultKeyCode = 3158064;

        /// <summary>
        /// Name-to-code pairs compared directly with the key name. They are searched in order, so
        /// the first equal key wins.
        /// </summary>
        private static readonly KeyValuePair<string, int>[] FixedKeyCodes =
        {
            new KeyValuePair<string, int>("F1", 3223600),
            new KeyValuePair<string, int>("F2", 3289136),
            new KeyValuePair<string, int>("F3", 3354672),
            new KeyValuePair<string, int>("F4", 3420208),
            new KeyValuePair<string, int>("F5", 3485744),
            new KeyValuePair<string, int>("F6", 3551280),
            new KeyValuePair<string, int>("F7", 3616816),
            new KeyValuePair<string, int>("F8", 3682352),
            new KeyValuePair<string, int>("F9", 3747888),
            new KeyValuePair<string, int>("F10", 3158320),
            new KeyValuePair<string, int>("F11", 3223856),
            new KeyValuePair<string, int>("F12", 3289392),
            new KeyValuePair<string, int>("a", 97),
            new KeyValuePair<string, int>("b", 98),
            new KeyValuePair<string, int>("c", 99),
            new KeyValuePair<string, int>("d", 100),
            new KeyValuePair<string, int>("e", 101),
            new KeyValuePair<string, int>("f", 102),
            new KeyValuePair<string, int>("g", 103),
            new KeyValuePair<string, int>("h", 104),
            new KeyValuePair<string, int>("i", 105),
            new KeyValuePair<string, int>("j", 106),
            new KeyValuePair<string, int>("k", 107),
            new KeyValuePair<string, int>("l", 108),
            new KeyValuePair<string, int>("m", 109),
            new KeyValuePair<string, int>("n", 110),
            new KeyValuePair<string, int>("o", 111),
            new KeyValuePair<string, int>("p", 112),
            new KeyValuePair<string, int>("q", 113),
            new KeyValuePair<string, int>("r", 114),
            new KeyValuePair<string, int>("s", 115),
            new KeyValuePair<string, int>("t", 116),
            new KeyValuePair<string, int>("u", 117),
            new KeyValuePair<string, int>("v", 118),
            new KeyValuePair<string, int>("w", 119),
            new KeyValuePair<string, int>("x", 120),
            new KeyValuePair<string, int>("y", 121),
            new KeyValuePair<string, int>("z", 122),
            new KeyValuePair<string, int>("0", 48),
            new KeyValuePair<string, int>("1", 49),
            new KeyValuePair<string, int>("2", 50),
            new KeyValuePair<string, int>("3", 51),
            new KeyValuePair<string, int>("4", 52),
            new KeyValuePair<string, int>("5", 53),
            new KeyValuePair<string, int>("6", 54),
            new KeyValuePair<string, int>("7", 55),
            new KeyValuePair<string, int>("8", 56),
            new KeyValuePair<string, int>("9", 57)
        };

        /// <summary>
        /// The keys here are resource placeholders. GetKeyCode resolves each one through ParseValue
        /// before comparing, so a match depends on the resolved text, not on the placeholder. This
        /// table is searched only after FixedKeyCodes finds nothing.
        /// </summary>
        private static readonly KeyValuePair<string, int>[] ResourceKeyCodes =
        {
            new KeyValuePair<string, int>("${res:KeySetting_Period}", 46),
            new KeyValuePair<string, int>("${res:KeySetting_DEL}", 3682353),
            new KeyValuePair<string, int>("${res:KeySetting_UP}", 3223601),
            new KeyValuePair<string, int>("${res:KeySetting_DOWN}", 3289137),
            new KeyValuePair<string, int>("${res:KeySetting_LEFT}", 3354673),
            new KeyValuePair<string, int>("${res:KeySetting_RIGHT}", 3420209),
            new KeyValuePair<string, int>("${res:KeySetting_ENT}", 3485745),
            new KeyValuePair<string, int>("${res:KeySetting_ESC}", 3551281)
        };

        /// <summary>
        /// The attribute keeps the runtime from inlining this method into its callers.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ProcessKeyCommand(DeviceRegisters registers, int address, int keyId)
        {
            // Both fields are assigned before the state's MatchesKeyboard and MatchesKey methods
            // are used as predicates in the searches below.
            var state = new KeyEditState();
            state.selectedKeyId = keyId;
            state.keyboard = (KeyboardModel)GetKeyboardInfo(dataTypeSource);

            // Enumerable.First throws InvalidOperationException when no configuration matches, so
            // an unrecognised keyboard stops here and nothing is written.
            KeyboardConfig keyboardConfig = Enumerable.First<KeyboardConfig>(
                KeyboardConfigManager.KeyboardConfigs,
                new System.Func<KeyboardConfig, bool>(state.MatchesKeyboard));
            // The same rule applies here: if no key setting is accepted by MatchesKey, an
            // exception is thrown before any register write.
            KeyInfo keyInfo = Enumerable.First<KeyInfo>(
                (IEnumerable<KeyInfo>)keyboardConfig.GetKeyConfigSettings(),
                new System.Func<KeyInfo, bool>(state.MatchesKey));
            string keyName = (string)GetKeyName(keyInfo);

            // The code from GetKeyCode is passed with address to WriteRegisterValue, through the
            // writer obtained for the register area taken from registers.
            WriteRegisterValue(GetRegisterWriter(GetRegisterArea(registers)), address, 1, GetKeyCode(keyName));
        }

        /// <summary>
        /// A linear search over two small tables. For example, "F3" returns 3354672 from the first
        /// loop, while a name found in neither table returns DefaultKeyCode.
        /// </summary>
        private int GetKeyCode(string keyName)
        {
            foreach (KeyValuePair<string, int> entry in FixedKeyCodes)
            {
                if (StringEquals(keyName, entry.Key))
                {
                    return entry.Value;
                }
            }

            // Each placeholder is resolved again on every call, and GetStringParser is fetched
            // once per entry.
            foreach (KeyValuePair<string, int> entry in ResourceKeyCodes)
            {
                if (StringEquals(keyName, ParseValue(GetStringParser(), entry.Key)))
                {
                    return entry.Value;
                }
            }

            return DefaultKeyCode;
        }
    }
}
