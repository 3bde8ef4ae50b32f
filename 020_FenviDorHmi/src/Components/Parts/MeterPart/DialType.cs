/*
 * Dial shapes for the meter part; RoundHandsUp is value 0.
 */
namespace FenviDor.Hmi.Components.Parts.MeterPart {
    public enum DialType {
        RoundHandsUp,
        RoundHandsDown,
        OnTheSemicircle,
        LowerSemiCircle,
        ArcFromSet,
    }
}
