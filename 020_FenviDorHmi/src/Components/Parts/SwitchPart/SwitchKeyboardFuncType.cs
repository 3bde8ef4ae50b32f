namespace FenviDor.Hmi.Components.Parts.SwitchPart
{
    /// <summary>
    /// Unicode sends the character in Key.
    /// </summary>
    public enum SwitchKeyboardFuncType
    {
        Return,

        Backspace,

        Clear,

        Cancel,

        Unicode,

        MoveCursor,

        SelectText,

        ManipulateText,

        MapKeyboard
    }
}
