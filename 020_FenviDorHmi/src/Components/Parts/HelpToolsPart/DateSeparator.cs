/*
 * Separator between date parts; Slash is value 0, so it is the default.
 */
namespace FenviDor.Hmi.Components.Parts.HelpToolsPart {
    public enum DateSeparator {
        Slash,
        Line,
        Dot
    }
}
