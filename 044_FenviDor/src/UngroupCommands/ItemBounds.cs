namespace UngroupCommands
{
    /// <summary>
    /// A design item paired with its bounds, as UngroupCommand collects the children of a group
    /// before it deletes them.
    /// </summary>
    internal class ItemBounds<TItem, TPos>
    {
        public readonly TItem item;
        public readonly TPos pos;

        public ItemBounds(TItem item, TPos pos)
        {
            this.item = item;
            this.pos = pos;
        }
    }
}
