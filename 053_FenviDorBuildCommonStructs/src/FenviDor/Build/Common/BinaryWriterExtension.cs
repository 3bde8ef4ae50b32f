/*
 * Adds BinaryWriter helpers for arrays, inline structs, back-patched absolute positions,
 * fixed-width strings and GUIDs. Each helper writes at the stream's current position.
 */
using System;
using System.IO;
using System.Text;

namespace FenviDor.Build.Common {

    internal static class BinaryWriterExtension {
        /// <summary>
        /// Writes each value as 4 bytes, with no count prefix.
        /// </summary>
        public static void Write(this BinaryWriter writer, UInt32[] value) {
            if (value == null) {
                throw new ArgumentNullException("value");
            }

            foreach (var i in value) {
                writer.Write(i);
            }
        }

        public static void Write(this BinaryWriter writer, IStructBase value, WriteContext context) {
            if (value == null) {
                throw new ArgumentNullException("value");
            }

            value.Write(writer, context);
        }

        /// <summary>
        /// Fills slot number index of a table at startPosition with the absolute stream position of
        /// the data that follows. For example, start 200 and index 3 patch bytes 212 to 215. A null
        /// reference still gets that position but writes nothing.
        /// </summary>
        public static void WriteAbsoluteData(this BinaryWriter writer, IStructBase reference, long startPosition, int index, WriteContext context) {
            var uintPosition = writer.GetPosition();

            writer.BaseStream.Position = startPosition + 4 * index;
            writer.Write(uintPosition);
            writer.BaseStream.Position = uintPosition;
            if (reference != null) {
                reference.Write(writer, context);
            }
        }

        public static void Write(this BinaryWriter writer, string value, int len) {
            writer.Write(value, len, Encoding.Default);
        }

        /// <summary>
        /// Writes the 32 hex digits of the GUID, without dashes, into a 64-byte zero-filled field.
        /// </summary>
        public static void Write(this BinaryWriter writer, Guid value) {
            var bytes = new byte[64];
            Encoding.ASCII.GetBytes(value.ToString("N")).CopyTo(bytes, 0);
            writer.Write(bytes);
        }

        public static void Write(this BinaryWriter writer, string value, int len, Encoding encoding) {
            // A null string becomes empty, which gives len zero bytes.
            if (value == null) {
                value = String.Empty;
            }
            writer.Write(value.GetBytes(len, encoding));
        }

        public static UInt32 GetPosition(this BinaryWriter writer) {
            return Convert.ToUInt32(writer.BaseStream.Position);
        }
    }

}
