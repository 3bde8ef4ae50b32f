/*
 * Pairs a 32-bit id with a required non-null item. Both are set once in the constructor and cannot
 * change.
 */
using System;

namespace FenviDor.Build.Common
{
    [Serializable]
    public class LibFrmItem<T> where T : StructBase {

        public LibFrmItem(UInt32 id, T item) {
            if (item == null) {
                throw new ArgumentNullException("item");
            }
            Item = item;
            Id = id;
        }

        public UInt32 Id { get; private set; }
        public T Item { get; private set; }
    }
}
