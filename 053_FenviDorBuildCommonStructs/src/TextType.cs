namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Kind of a <see cref="TStr"/> (bits 0-2 of its _flag).
    /// </summary>
    public enum TextType : uint
    {
        /// <summary>
        /// A text-library string: language string and text id.
        /// </summary>
        String = 2,

        /// <summary>
        /// A combo string of a string table.
        /// </summary>
        ComboString = 4,
    }
}
