/*
 * Where the calendar takes its time; SystemTime is value 0, the default.
 */
namespace FenviDor.Hmi.Components.Parts.HelpToolsPart {
    public enum CalenderTimeSourceType {
        SystemTime,
        PaymentTime,
        AddressTime
    }
}
