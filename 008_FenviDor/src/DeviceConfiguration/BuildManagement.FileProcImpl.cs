/*
 * Fills a DeviceRegisters block with login, source-text and keyboard settings taken from the
 * build's configuration models. Each method marks its section by turning on a bit in
 * registers.UpdateFlags before writing values. The methods share the writer's buildContext,
 * globalConfig and dataTypeSource fields. The login method stores a new StatusFlags in the
 * registers first, then fetches it back from the registers for each optional message.
 */
namespace DeviceConfiguration
{
    using Torvoto;
    using Csla;
    using Torvoto.Core;
    using FenviDor.Hmi.Models.Configurations.ExtendedProperty;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using FenviDor.Hmi.Models.Device;
    using System.Runtime.CompilerServices;
    using Registers;
    using CollectionModels;
    internal partial class DeviceSettingsWriter
    {
        /// <summary>
        /// Sets update bit 25 and stores a StatusFlags holding the resolved login source even when
        /// login is disabled. Only when login is enabled does it set flag bit 0 and go on to the
        /// five messages. Each message that is present sets its own flag bit, 1 to 5, and a text.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ApplyLoginState(DeviceRegisters registers)
        {
            BitHelper.SetBitOn(ref registers.UpdateFlags, 25);
            var model = (ExtendedPropertyModel)GetScreenSize(GetDeviceSetting(GetServices(buildContext)));
            var status = new StatusFlags();
            SetLoginSource(status, ValueResolver.Resolve(GetLoginSource(model), buildContext, true));
            SetStatusFlags(registers, status);
            // Returning here leaves the stored status with only its login source, because flag
            // bits 0 to 5 are set only further down.
            if (!IsLoginEnabled(model))
            {
                return;
            }
            BitHelper.SetBitOn(ref ((StatusFlags)GetStatusFlags(registers)).Flags, 0);
            if (HasLevelSuccessText(model))
            {
                BitHelper.SetBitOn(ref ((StatusFlags)GetStatusFlags(registers)).Flags, 1);
                // IsTextFromLibrary is one model-wide choice used for all five messages. True
                // looks the text up by key in the text library. False builds it from the user's
                // per-entry texts through BuildLocalizedTexts and GetTStr.
                SetLevelSuccessText(GetStatusFlags(registers), IsTextFromLibrary(model)
                    ? GetLibraryText(GetTextProvider(GetServices(buildContext)), GetLevelSuccessTextKey(model))
                    : ((TextProvider)GetTextProvider(GetServices(buildContext))).GetTStr(BuildLocalizedTexts(model.UserLevelSuccessText, (LocalizationTable)GetLocalizationTable(GetServices(buildContext)))));
            }
            if (HasLevelFailedText(model))
            {
                BitHelper.SetBitOn(ref ((StatusFlags)GetStatusFlags(registers)).Flags, 2);
                SetLevelFailedText(GetStatusFlags(registers), IsTextFromLibrary(model)
                    ? GetLibraryText(GetTextProvider(GetServices(buildContext)), GetLevelFailedTextKey(model))
                    : ((TextProvider)GetTextProvider(GetServices(buildContext))).GetTStr(BuildLocalizedTexts(model.UserLevelFailedText, (LocalizationTable)GetLocalizationTable(GetServices(buildContext)))));
            }
            if (HasLoginSuccessText(model))
            {
                BitHelper.SetBitOn(ref ((StatusFlags)GetStatusFlags(registers)).Flags, 3);
                SetLoginSuccessText(GetStatusFlags(registers), IsTextFromLibrary(model)
                    ? GetLibraryText(GetTextProvider(GetServices(buildContext)), GetLoginSuccessTextKey(model))
                    : ((TextProvider)GetTextProvider(GetServices(buildContext))).GetTStr(BuildLocalizedTexts(model.UserLoginSuccessText, (LocalizationTable)GetLocalizationTable(GetServices(buildContext)))));
            }
            if (HasLoginFailedText(model))
            {
                BitHelper.SetBitOn(ref ((StatusFlags)GetStatusFlags(registers)).Flags, 4);
                SetLoginFailedText(GetStatusFlags(registers), IsTextFromLibrary(model)
                    ? GetLibraryText(GetTextProvider(GetServices(buildContext)), GetLoginFailedTextKey(model))
                    : ((TextProvider)GetTextProvider(GetServices(buildContext))).GetTStr(BuildLocalizedTexts(model.UserLoginFailedText, (LocalizationTable)GetLocalizationTable(GetServices(buildContext)))));
            }
            if (HasLogoutText(model))
            {
                BitHelper.SetBitOn(ref ((StatusFlags)GetStatusFlags(registers)).Flags, 5);
                SetLogoutText(GetStatusFlags(registers), IsTextFromLibrary(model)
                    ? GetLibraryText(GetTextProvider(GetServices(buildContext)), GetLogoutTextKey(model))
                    : ((TextProvider)GetTextProvider(GetServices(buildContext))).GetTStr(BuildLocalizedTexts(model.UserLogoutText, (LocalizationTable)GetLocalizationTable(GetServices(buildContext)))));
            }
        }

        /// <summary>
        /// Turns each dictionary value into an entry through TextFactory.Create with the same
        /// table, in the dictionary's enumeration order; the int keys are not used. An empty
        /// dictionary gives a set with an empty entry list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private LocalizedTextSet BuildLocalizedTexts(Dictionary<int, string> texts, LocalizationTable table)
        {
            var result = new LocalizedTextSet() { Entries = new TextEntryList() };
            foreach (KeyValuePair<int, string> entry in texts)
            {
                ((ActionStepList<LocalizedEntry>)result.Entries).GetItems().Add(TextFactory.Create(entry.Value, table));
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateSourceText(DeviceRegisters registers)
        {
            // Bit 24 marks the source-text section before registers.SourceText is replaced with
            // text built from globalConfig's source entries.
            BitHelper.SetBitOn(ref registers.UpdateFlags, 24);
            registers.SourceText = BuildSourceText(globalConfig, GetSourceEntries(globalConfig), buildContext);
        }

        /// <summary>
        /// Packs the six keyboard slots into a compact table in which only nonzero values get a
        /// row, kept in slot order. For example, values 5,0,7,0,0,9 give a count of 3. Rows 0, 1
        /// and 2 then get the codes of slots 1, 3 and 6, and ProcessKeyCommand receives (0,5),
        /// (1,7) and (2,9).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ApplyKeyboardState(DeviceRegisters registers)
        {
            var keyboard = (KeyboardModel)GetKeyboardInfo(dataTypeSource);
            int[] keyValues =
            {
                GetKey1(keyboard),
                GetKey2(keyboard),
                GetKey3(keyboard),
                GetKey4(keyboard),
                GetKey5(keyboard),
                GetKey6(keyboard)
            };
            // keyCodes[i] pairs with keyValues[i] by position, so both arrays must keep the same
            // order and a length of six.
            int[] keyCodes = { 0x313031, 0x323031, 0x333031, 0x343031, 0x353031, 0x363031 };
            // This is the number of keys that are zero. Six set
            // keys give a count of 6, and one zero key gives 5.
            int missing = keyValues.Count(value => value == 0);
            SetKeyCount(GetKeyTable(registers), 6 - missing);
            // One row per nonzero key with two columns; this loop writes column 0. If all six
            // values are zero, the array has zero rows and nothing is written.
            SetKeyData(GetKeyTable(registers), new int[GetKeyCount(GetKeyTable(registers)), 2]);
            // index counts the rows written, separately from i, so skipped slots leave no gaps in
            // the table.
            int index = 0;
            for (int i = 0; i < 6; i++)
            {
                if (keyValues[i] == 0)
                {
                    continue;
                }
                SetCell(GetKeyData(GetKeyTable(registers)), index, 0, keyCodes[i]);
                ProcessKeyCommand(registers, index, keyValues[i]);
                index++;
            }
        }
    }
}
