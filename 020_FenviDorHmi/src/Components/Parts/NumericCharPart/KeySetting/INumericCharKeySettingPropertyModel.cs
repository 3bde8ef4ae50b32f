/*
 * Key settings: a key mode with a bit control address, a pop-key choice, a keyboard window Guid
 * and an enabled flag.
 */
using System;

using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.Components.Parts.NumericCharPart.KeySetting {
    public interface INumericCharKeySettingPropertyModel {
        KeyMode KeyMode { get; }
        IWritableAddress BitControlAddress { get; }
        SettingPopKey SettingPopKey { get; }
        Guid KeyWindowId { get; }
        bool IsEnabled { get; }
    }
}
