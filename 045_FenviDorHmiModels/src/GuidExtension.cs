using System;

namespace FenviDor
{
    /// <summary>
    /// The id check as the models call it (id.IsEmpty() from any FenviDor namespace, without a using of
    /// Torvoto); hands on to Torvoto.GuidExtension, the one rule for "no id".
    /// </summary>
    public static class GuidExtension
    {
        /// <summary>True for the empty id (all zeros), which stands for "none".</summary>
        public static bool IsEmpty(this Guid id)
        {
            return Torvoto.GuidExtension.IsEmpty(id);
        }
    }
}
