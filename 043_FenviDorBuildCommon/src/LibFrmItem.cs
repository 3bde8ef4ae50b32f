/*
 * Pairs a section id with a non-null item. Both values are fixed after construction because their
 * setters are private.
 */
using System;

namespace FenviDor.Build.Common
{
    /// <summary>
    /// 基于LIB的框架项目.
    /// </summary>
    /// <typeparam name="T">框架项类型.</typeparam>
    [Serializable]
    public class LibFrmItem<T> where T : StructBase
    {
        /// <summary>
        /// Initializes a new instance of the LibFrmItem class.
        /// </summary>
        /// <param name="id">节ID.</param>
        /// <param name="item">框架项.</param>
        public LibFrmItem(uint id, T item)
        {
            // Only the item is checked; any uint, including zero, is accepted as an id.
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            this.Item = item;
            this.Id = id;
        }

        /// <summary>
        /// Gets 节ID.
        /// </summary>
        public uint Id { get; private set; }

        /// <summary>
        /// Gets 框架项.
        /// </summary>
        public T Item { get; private set; }
    }
}
