/*
 * Serializes a section: after the base layout data it writes three 32-bit offsets, then the header
 * descriptor and every entry through one ChildWriter, which CompleteEntry finishes after the last
 * entry. The properties are plain wrappers over the fields, so whatever offsets the caller set are
 * written unchanged; nothing here computes them.
 */
using System.IO;
using System.Runtime.CompilerServices;

namespace App.SectionWriting
{
    /// <summary>
    /// 表示带有表头和条目集合的段。
    /// </summary>
    internal class SectionWriter : GraphicLayoutInfo
    {
        #region 字段 Fields

        private uint dataOffset;

        private uint indexOffset;

        private uint stringOffset;

        private RegisterModels.RegisterDescriptor header;

        private ActionResult[] entries;

        #endregion

        #region 公有属性 Public Properties

        public uint DataOffset
        {
            get
            {
                return dataOffset;
            }

            set
            {
                dataOffset = value;
            }
        }

        public uint IndexOffset
        {
            get
            {
                return indexOffset;
            }

            set
            {
                indexOffset = value;
            }
        }

        public uint StringOffset
        {
            get
            {
                return stringOffset;
            }

            set
            {
                stringOffset = value;
            }
        }

        public RegisterModels.RegisterDescriptor Header
        {
            get
            {
                return header;
            }

            set
            {
                header = value;
            }
        }

        /// <summary>
        /// 获得条目的集合引用。
        /// </summary>
        public ActionResult[] Entries
        {
            get
            {
                return entries;
            }

            // Only this class can replace the array; callers read the reference and may change its
            // items in place.
            private set
            {
                entries = value;
            }
        }
        #endregion

        #region 公有方法 Public Methods

        /// <summary>
        /// 把这个段写入到文件中。
        /// </summary>
        /// <param name="writer">写入的对象。</param>
        /// <param name="context">序列化参数。</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Serialize(BinaryWriter writer, SegmentWriteContext context)
        {
            base.Serialize(writer, context);
            ChildWriter childWriter = new ChildWriter(writer, EMvGFOxpwY());
            // The three offsets come right after the base data in this fixed order (data, index,
            // string) and take 12 bytes, since BinaryWriter writes each uint as 4 little-endian
            // bytes.
            WriteUInt32(writer, DataOffset);
            WriteUInt32(writer, IndexOffset);
            WriteUInt32(writer, StringOffset);
            childWriter.uDTG5QUk9e(Header, context);
            // Entries go out in array order after the header; an empty array writes only the
            // header, and a null array throws at items.Length before CompleteEntry runs.
            ActionResult[] items = Entries;
            for (int i = 0; i < items.Length; i++)
            {
                ActionResult item = items[i];
                childWriter.uDTG5QUk9e(item, context);
            }

            // Called once, only after the header and every entry have passed through the same
            // ChildWriter.
            CompleteEntry(childWriter);
        }
        #endregion

        #region 辅助方法 Helper Methods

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
        #endregion
    }
}
