/*
 * Key position mode; Auto is value 0, the default.
 */
namespace FenviDor.Hmi.Components.Parts.NumericCharPart {
    public enum SettingKeyPosition {
        Auto,
        General,
        Assigned
    }
}
