/*
 * Holds fixed-width record fields and static helpers that cast their first argument to
 * BinaryWriter and write one value: 4 bytes for a uint, 2 for a ushort, 1 for a byte.
 */
using System;
using System.IO;

namespace Serialization.Packed {
    internal class CompactRecord : RecordBase  {

        public uint Timestamp;

        public ushort Flags;

        public ushort Version;

        public ushort Revision;

        public byte Kind;

        public byte Priority;

        public uint Offset;

        public byte Category;

        public byte Status;

        public ushort Length;

        public object Payload;

internal static void WriteUInt32 (object a, uint b) {  ((BinaryWriter)a).Write(b); }

internal static void WriteUInt16 (object a, ushort b) {  ((BinaryWriter)a).Write(b); }

internal static void WriteByte (object a, byte b) {  ((BinaryWriter)a).Write(b); }

/// <summary>
/// The chars are written through the writer's encoding with no length prefix.
/// </summary>
internal static void WriteChars (object a, object b) {  ((BinaryWriter)a).Write((char[])b); }

    }
}
