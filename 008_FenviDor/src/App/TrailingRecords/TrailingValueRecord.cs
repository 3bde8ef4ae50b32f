/*
 * Writes a record whose bytes are the base layout data followed by one 32-bit value.
 */
using System.IO;
using System.Runtime.CompilerServices;

namespace App.TrailingRecords
{
    /// <summary>
    /// 在基础数据之后附加一个值的记录。
    /// </summary>
    internal class TrailingValueRecord : GraphicLayoutInfo
    {
        #region 字段 Fields

        public uint TrailingValue;
        #endregion

        /// <summary>
        /// 把记录写入到文件中。
        /// </summary>
        /// <param name="writer">写入的对象。</param>
        /// <param name="context">序列化参数。</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Serialize(BinaryWriter writer, SegmentWriteContext context)
        {
            base.Serialize(writer, context);
            // Written last, so the record ends with these 4 little-endian bytes; no child writer
            // is opened, as there are no child nodes to finish.
            WriteUInt32(writer, TrailingValue);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WriteUInt32(object writer, uint value)
        {
            ((BinaryWriter)writer).Write(value);
        }
    }
}
