/*
 * Writes a record made of a target reference and a list of point entries. After the base data, the
 * target goes through an ObjectWriter. Then a four-byte entry count is written, followed by each
 * entry through ValueWriter in list order.
 */
using System;
using System.Collections.Generic;
using System.IO;
namespace ListSerialization
{
    internal class CollectionSerializer : RecordBase
    {
        public object Target;

        private IList<PointEntry> _items;
        public IList<PointEntry> Items
        {
            get
            {
                return _items;
            }
            private set { _items = value; }
        }

        public override void Q0wYe4LyCM(BinaryWriter binaryWriter, SerializationContext parameters)
        {
            base.Q0wYe4LyCM(binaryWriter, parameters);

            ObjectWriter helper = new ObjectWriter(binaryWriter, bBCM9TbpqL());

            helper.IyhMsitrS1((ChildNode) Target, parameters);

            // The count comes before the entries so a reader knows how many follow: three items
            // write 3, then three entries.
            binaryWriter.Write(Convert.ToUInt32(Items.Count));

            foreach (PointEntry item in Items)
            {
                ValueWriter.TYUMvlh5Rp(binaryWriter, item, parameters);
            }

            helper.fQcMxPfU2e();
        }
    }
}
