using System;
using System.IO;
using Serialization.Contexts;
using Serialization.Records;

namespace Serialization.Headers
{
    internal class HeaderRecord : RecordBase
    {
        public uint Major;
        public uint Minor;
        public uint Build;

        /// <summary>
        /// Writes only the three version numbers, major then minor then build, each as a four-byte
        /// unsigned value.
        /// </summary>
        public override void Serialize(BinaryWriter writer, SerializationContext context)
        {
            WriteVersion(writer, context);
        }

        /// <summary>
        /// Both arguments are checked before anything is written, so a rejected call leaves the
        /// stream untouched.
        /// </summary>
        private void WriteVersion(BinaryWriter writer, SerializationContext context)
        {
            if (writer == null)
                throw new ArgumentNullException("writer");
            if (context == null)
                throw new ArgumentNullException("context");
            writer.Write(Major);
            writer.Write(Minor);
            writer.Write(Build);
        }
    }
}
