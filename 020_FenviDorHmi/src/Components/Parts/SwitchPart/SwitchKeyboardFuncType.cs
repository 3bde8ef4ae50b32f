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

        MapKeyboard,

        // Read by 027's function-key switch page: no keyboard function chosen (every option flag cleared).
        None
    }
}
