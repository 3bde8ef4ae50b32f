/*
 * Writes a versioned record after the base record's data. The version goes first as a four-byte
 * unsigned integer, then the payload through ValueWriter. Last come six references, passed through
 * an ObjectWriter in fixed order from first to sixth.
 */
using System;
using System.IO;

namespace ObjectSerialization
{
    internal class MultiFieldSerializer : RecordBase
    {
        public uint Version;

        public object Payload;

        public object FirstReference;

        public object SecondReference;

        public object ThirdReference;

        public object FourthReference;

        public object FifthReference;

        public object SixthReference;

        public override void Q0wYe4LyCM(BinaryWriter binaryWriter, SerializationContext parameters)
        {
            base.Q0wYe4LyCM(binaryWriter, parameters);

            ObjectWriter helper = new ObjectWriter(binaryWriter, bBCM9TbpqL());

            binaryWriter.Write(Version);

            ValueWriter.TYUMvlh5Rp(binaryWriter, Payload, parameters);

            // Keep these six calls in this order, since swapping two would make a reader assign
            // them to the wrong fields. Each field must be null or a ChildNode, or its cast
            // throws.
            helper.IyhMsitrS1((ChildNode) FirstReference, parameters);
            helper.IyhMsitrS1((ChildNode) SecondReference, parameters);
            helper.IyhMsitrS1((ChildNode) ThirdReference, parameters);
            helper.IyhMsitrS1((ChildNode) FourthReference, parameters);
            helper.IyhMsitrS1((ChildNode) FifthReference, parameters);
            helper.IyhMsitrS1((ChildNode) SixthReference, parameters);

            helper.fQcMxPfU2e();
        }
    }
}
