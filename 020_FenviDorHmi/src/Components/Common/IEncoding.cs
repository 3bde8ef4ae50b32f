namespace FenviDor.Hmi.Components.Common
{
    /// <summary>
    /// Text encoding flags for input.
    /// </summary>
    public interface IEncoding
    {
        bool IsOnlyAscii { get; }
        bool IsUnicode { get; }
    }

    /// <summary>
    /// Keyboard shown for entry; Numeric is zero. The keyboard settings page reads FullKeyboard (read-write
    /// input), ExPotKey (read-only input) and Recipe.
    /// </summary>
    public enum KeyboardType
    {
        Numeric=0,
        Character,
        All,
        FullKeyboard,
        ExPotKey,
        Recipe
    }
}
