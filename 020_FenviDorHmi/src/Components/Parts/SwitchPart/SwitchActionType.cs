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

        SlideAnticlockwise
    }
}
