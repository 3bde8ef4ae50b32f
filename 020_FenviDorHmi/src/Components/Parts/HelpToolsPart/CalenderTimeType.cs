/*
 * Time text with or without seconds; HHMMSS is 0, HHMM is 1.
 */
namespace FenviDor.Hmi.Components.Parts.HelpToolsPart {
    public enum CalenderTimeType {
        HHMMSS,
        HHMM
    }
}
