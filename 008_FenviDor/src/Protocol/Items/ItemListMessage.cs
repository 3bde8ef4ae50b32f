using HsTK7Bu7MXjS4pNY3hH;
using SHLqxtisjxhP2et0QsY;

namespace Protocol.Items
{
    internal partial class ItemListMessage : ListBase<CounterValueRecord>
    {
        /// <summary>
        /// The list holds CounterValueRecord items and starts empty.
        /// </summary>
        public ItemListMessage()
        {
            OwpVfyFyltrJy7FmycST(this);
        }
    }
}
