/*
 * Serializes one record to a BinaryWriter as a fixed sequence of fields, after the base class
 * writes its own part. Fixed-width numbers go straight to the BinaryWriter in little-endian form,
 * value fields go through ValueWriter, and node fields go through one ObjectWriter created per
 * call and completed after the last field.
 */
using System.IO;
using F85Pu5fCg0GuBiqdj7i;
using gdmbhkfV8xouJQLgVaj;
using I6WGfXKZiv8b7X1Wssi;
using J4DgY2fLiN6U8J6ipA8;
using Ufu5x9KPb8GELQYkjry;

namespace Serialization
{
    internal class BinaryRecord : RecordBase
    {
        /// <summary>
        /// The order of calls is the byte layout, so reordering any two writes changes what a
        /// reader sees.
        /// </summary>
        public override void Q0wYe4LyCM(BinaryWriter writer, SerializationContext context)
        {
            base.Q0wYe4LyCM(writer, context);
            ObjectWriter objectWriter = new ObjectWriter(writer, bBCM9TbpqL());

            WriteUInt32(writer, Id);
            WriteValue(writer, Name, context);
            WriteByte(writer, FirstKind);
            WriteByte(writer, FirstFormat);
            WriteUInt16(writer, FirstLength);
            WriteUInt32(writer, FirstCode);
            // Codes must hold a uint[] with at least three elements; a null array throws
            // NullReferenceException, and a shorter one throws IndexOutOfRangeException.
            WriteUInt32(writer, ((uint[])Codes)[0]);
            WriteUInt32(writer, ((uint[])Codes)[1]);
            WriteUInt32(writer, ((uint[])Codes)[2]);
            // The ChildNode cast throws InvalidCastException for any other type, while null passes
            // the cast.
            objectWriter.IyhMsitrS1((ChildNode)FirstNode, context);
            WriteValue(writer, Caption, context);
            objectWriter.IyhMsitrS1((ChildNode)FirstExtraNode, context);
            WriteUInt32(writer, SecondCode);
            WriteByte(writer, SecondKind);
            WriteByte(writer, SecondFormat);
            WriteUInt16(writer, SecondLength);
            objectWriter.IyhMsitrS1((ChildNode)SecondNode, context);
            objectWriter.IyhMsitrS1((ChildNode)SecondExtraNode, context);
            objectWriter.IyhMsitrS1((ChildNode)ThirdNode, context);
            WriteValue(writer, Tag, context);
            // Runs after the last node write so the ObjectWriter created at the start is finished
            // within this call.
            CompleteWriter(objectWriter);
        }

        /// <summary>
        /// Writes four bytes, low byte first, so 1 becomes 01 00 00 00.
        /// </summary>
        internal static void WriteUInt32(object writer, uint value)
        {
            ((BinaryWriter)writer).Write(value);
        }

        internal static void WriteValue(object writer, object value, object context)
        {
            ValueWriter.TYUMvlh5Rp(writer, value, context);
        }

        internal static void WriteByte(object writer, byte value)
        {
            ((BinaryWriter)writer).Write(value);
        }

        /// <summary>
        /// Writes two bytes, low byte first, so 0x1234 becomes 34 12.
        /// </summary>
        internal static void WriteUInt16(object writer, ushort value)
        {
            ((BinaryWriter)writer).Write(value);
        }

        internal static void CompleteWriter(object objectWriter)
        {
            ((ObjectWriter)objectWriter).fQcMxPfU2e();
        }

        public uint Id;

        public object Name;

        public byte FirstKind;

        public byte FirstFormat;

        public ushort FirstLength;

        public uint FirstCode;

        /// <summary>
        /// Typed as object but read as uint[], and only the first three elements are written.
        /// </summary>
        public object Codes;

        public object FirstNode;

        public object Caption;

        public object FirstExtraNode;

        public uint SecondCode;

        public byte SecondKind;

        public byte SecondFormat;

        public ushort SecondLength;

        public object SecondNode;

        public object SecondExtraNode;

        public object ThirdNode;

        public object Tag;
    }
}
