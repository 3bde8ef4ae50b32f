/*
 * Writes one record to a binary stream after the base record's own data. The fields go in a fixed
 * order: title, a four-byte identifier, description, detail, extra and notes. Any reader must
 * follow that order. An ObjectWriter built for this call handles the title, description, detail
 * and notes, and ValueWriter writes the extra value.
 */
using System.IO;

namespace HeaderSerialization
{
    internal class HeaderedSerializer : RecordBase
    {
        public object Title;

        public uint Identifier;

        public object Description;

        public object Detail;

        public object Extra;

        public object Notes;

        public override void Q0wYe4LyCM(BinaryWriter binaryWriter, SerializationContext parameters)
        {
            base.Q0wYe4LyCM(binaryWriter, parameters);

            ObjectWriter helper = new ObjectWriter(binaryWriter, bBCM9TbpqL());

            // The cast to ChildNode throws InvalidCastException if the field holds another type,
            // while null passes the cast.
            helper.IyhMsitrS1((ChildNode) Title, parameters);

            binaryWriter.Write(Identifier);

            helper.IyhMsitrS1((ChildNode) Description, parameters);
            helper.IyhMsitrS1((ChildNode) Detail, parameters);
            ValueWriter.TYUMvlh5Rp(binaryWriter, Extra, parameters);
            helper.IyhMsitrS1((ChildNode) Notes, parameters);

            helper.fQcMxPfU2e();
        }
    }
}
