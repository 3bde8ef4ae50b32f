/*
 * Writes the base serializer's output, then casts Data to a byte array and writes those bytes raw,
 * with no length before them.
 */
using System.IO;

namespace ByteArraySerializers
{
    /// <summary>
    ///     Zapisuje surowe dane bajtowe.
    /// </summary>
    internal class ByteArraySerializer : SerializableBase
    {
        public object Data;

        public override void Serialize(BinaryWriter writer, SerializationContext context)
        {
            base.Serialize(writer, context);
            writer.Write((byte[])Data);
        }
    }
}
