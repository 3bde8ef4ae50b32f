namespace FenviDor.GraphicsDesigner.GraphicsClipboard.Addition
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Copies of live collections that can travel with the clipboard data.
    /// </summary>
    internal static class SerializableExtensions
    {
        /// <summary>
        /// A serializable snapshot (a list) of the items the collection holds now; later changes
        /// of the collection do not reach it.
        /// </summary>
        public static IEnumerable<T> AsSerializable<T>(this IEnumerable<T> source)
        {
            if (source == null) throw new ArgumentNullException("source");
            return new List<T>(source);
        }
    }
}
