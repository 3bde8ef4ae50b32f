/*
 * On is value 0 and Off is 1, the reverse of a raw bit.
 */
namespace FenviDor.Hmi.Components.Parts.HelpToolsPart {
    public enum BitValue {
        On,
        Off
    }
}
