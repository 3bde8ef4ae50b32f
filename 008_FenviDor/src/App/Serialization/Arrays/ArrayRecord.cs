/*
 * Writes an array record in a fixed order: the base content, the Header value, then the first two
 * bitfield registers through an object writer, closed by that writer's footer.
 */
using System.IO;

namespace App.Serialization.Arrays
{
    internal class ArrayRecord : RecordBase
    {
        public uint Header;
        private PartLayoutModels.BitfieldRegister[] items;

        public PartLayoutModels.BitfieldRegister[] GetItems()
        {
            return items;
        }

        private void SetItems(PartLayoutModels.BitfieldRegister[] value)
        {
            items = value;
        }

        public override void WriteContent(BinaryWriter writer, SerializationContext context)
        {
            base.WriteContent(writer, context);
            ObjectWriter additionalInfo = new ObjectWriter(writer, GetWriterOptions());

            writer.Write(Header);
            // Only entries 0 and 1 are written, so the items array must hold at least two entries
            // when this runs, or the indexing throws.
            additionalInfo.Write(GetItems()[0], context);
            additionalInfo.Write(GetItems()[1], context);
            additionalInfo.WriteFooter();
        }
    }
}
