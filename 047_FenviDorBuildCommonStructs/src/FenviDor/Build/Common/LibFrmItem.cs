/*
 * Pairs an entry's uint id with its parsed object. The object must not be null, while any id value
 * is accepted.
 */
namespace FenviDor.Build.Common
{
    internal class LibFrmItem<T>
        where T : StructBase
    {
        public LibFrmItem(uint id, T item)
        {
            if (item == null)
            {
                throw new System.ArgumentNullException("item");
            }

            Item = item;
            Id = id;
        }

        public uint Id { get; private set; }

        public T Item { get; private set; }
    }
}
