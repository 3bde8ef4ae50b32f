/*
 * Writes a record made of the base layout data, a 32-bit flag word and four child nodes, two taken
 * from LeftPairs and two from RightPairs. Serialize runs the base writer first, then opens a
 * ChildWriter over the same stream. It writes the flags directly and passes each child to that
 * ChildWriter before CompleteEntry closes it off.
 */
using System.IO;
using System.Runtime.CompilerServices;

namespace App.PairRecords
{
    /// <summary>
    /// 带有左右两组子节点的记录。
    /// </summary>
    internal class PairListRecord : GraphicLayoutInfo
    {
        #region 字段 Fields

        public uint Flags;

        /// <summary>
        /// Has to be an object[] of at least two ChildNode items; only indexes 0 and 1 are written,
        /// and anything else fails at the cast or the index.
        /// </summary>
        public object LeftPairs;

        public object RightPairs;

        #endregion

        /// <summary>
        /// 把元素写入到文件中。
        /// </summary>
        /// <param name="writer">写入到的文件。</param>
        /// <param name="context">序列化参数。</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Serialize(BinaryWriter writer, SegmentWriteContext context)
        {
            base.Serialize(writer, context);
            ChildWriter childWriter = new ChildWriter(writer, EMvGFOxpwY());
            WriteUInt32(writer, Flags);
            childWriter.uDTG5QUk9e((ChildNode)((object[])LeftPairs)[0], context);
            childWriter.uDTG5QUk9e((ChildNode)((object[])LeftPairs)[1], context);
            childWriter.uDTG5QUk9e((ChildNode)((object[])RightPairs)[0], context);
            childWriter.uDTG5QUk9e((ChildNode)((object[])RightPairs)[1], context);
            CompleteEntry(childWriter);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WriteUInt32(object writer, uint value)
        {
            ((BinaryWriter)writer).Write(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CompleteEntry(object childWriter)
        {
            ((ChildWriter)childWriter).pRlGMMOkLG();
        }
    }
}
