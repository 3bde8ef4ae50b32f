/*
 * Yes/no choice as an enum: No is 0 and Yes is 1, like a bool.
 */
namespace FenviDor.Hmi.Components.Parts.NumericCharPart {
    public enum SettingPopKey {
        No,
        Yes
    }
}
