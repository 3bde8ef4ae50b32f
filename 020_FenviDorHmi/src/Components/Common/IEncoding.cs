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
    /// Keyboard shown for entry; Numeric is zero.
    /// </summary>
    public enum KeyboardType
    {
        Numeric=0,
        Character,
        All
    }
}
