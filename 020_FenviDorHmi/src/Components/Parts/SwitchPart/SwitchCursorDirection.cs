/*
 * Cursor moves: four Move directions, then BOL, EOL, First and Last, with MoveUp at 0.
 */
namespace FenviDor.Hmi.Components.Parts.SwitchPart
{
    public enum SwitchCursorDirection
    {
        MoveUp,

        MoveDown,

        MoveLeft,

        MoveRight,

        BOL,

        EOL,

        First,

        Last
    }
}
