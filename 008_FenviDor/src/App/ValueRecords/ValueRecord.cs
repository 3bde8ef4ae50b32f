/*
 * Serializes a record as the base layout data followed by a fixed sequence: a flag word, a root
 * value, six 32-bit lengths and offsets, a left value and two child values. Object fields go
 * through WriteObject, which hands them with the same context to NodeWriteHelper. The uint fields
 * are written directly as 4 little-endian bytes each.
 */
using System.IO;
using System.Runtime.CompilerServices;

namespace App.ValueRecords
{
    /// <summary>
    /// 带有偏移量和子值的记录。
    /// </summary>
    internal class ValueRecord : GraphicLayoutInfo
    {
        #region 字段 Fields
        public uint HeaderFlags;

        public object RootValue;

        public uint NameLength;

        public uint ExtraOffset;

        public uint BlockSize;

        public uint DataLength;

        public uint StartOffset;

        public uint EndOffset;

        public object LeftValue;

        /// <summary>
        /// Must be an object[] with at least two items; Serialize writes indexes 0 and 1 only,
        /// after LeftValue.
        /// </summary>
        public object ChildValues;
        #endregion

        /// <summary>
        /// 把记录写入到文件中。
        /// </summary>
        /// <param name="writer">写入到的文件。</param>
        /// <param name="context">序列化参数。</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Serialize(BinaryWriter writer, SegmentWriteContext context)
        {
            base.Serialize(writer, context);
            WriteUInt32(writer, HeaderFlags);
            WriteObject(writer, RootValue, context);
            // These six values take 24 bytes in field order and are written as stored.
            WriteUInt32(writer, NameLength);
            WriteUInt32(writer, ExtraOffset);
            WriteUInt32(writer, BlockSize);
            WriteUInt32(writer, DataLength);
            WriteUInt32(writer, StartOffset);
            WriteUInt32(writer, EndOffset);
            WriteObject(writer, LeftValue, context);
            WriteObject(writer, ((object[])ChildValues)[0], context);
            WriteObject(writer, ((object[])ChildValues)[1], context);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WriteUInt32(object writer, uint value)
        {
            ((BinaryWriter)writer).Write(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WriteObject(object writer, object value, object context)
        {
            NodeWriteHelper.D02GJkfZgq(writer, value, context);
        }
    }
}
