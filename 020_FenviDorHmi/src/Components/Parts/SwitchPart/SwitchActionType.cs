namespace FenviDor.Hmi.Components.Parts.SwitchPart
{
    /// <summary>
    /// Touch gesture that fires an action.
    /// </summary>
    public enum SwitchActionType
    {
        KeyDown,

        KeyUp,

        DoubleClick,

        SlideUp,

        SlideDown,

        SlideLeft,

        SlideRight,

        SlideClockwise,

        SlideAnticlockwise,
        // Forced by 017's bit switch page when its function is Const (another version's names; no plain pairing).
        ConstSet,
        // Forced by 027's word switch page when its function adds or subtracts one (another version's name; no plain pairing).
        Quit
    }
}
