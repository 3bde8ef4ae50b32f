/*
 * Orders year, month and day in a date; YYMMDD is value 0.
 */
namespace FenviDor.Hmi.Components.Parts.HelpToolsPart {
    public enum CalenderDateType {
        YYMMDD,
        MMDDYY,
        DDMMYY
    }
}
