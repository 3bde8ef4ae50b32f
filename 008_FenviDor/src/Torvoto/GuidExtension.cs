namespace Torvoto
{
    using System;

    /// <summary>
    ///     Checks of ids.
    /// </summary>
    public static class GuidExtension
    {
        /// <summary>True for the empty id (all zeros), which stands for "none".</summary>
        public static bool IsEmpty(this Guid id)
        {
            return id == Guid.Empty;
        }

        /// <summary>True for any id but the empty one.</summary>
        public static bool IsNotEmpty(this Guid id)
        {
            return id != Guid.Empty;
        }
    }
}
