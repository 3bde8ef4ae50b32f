/*
 * Holds a 64-bit key split into four 16-bit words, writes it as four ushorts, and orders keys by
 * the combined value. ToKey packs HighWord as the most significant word down to LowWord as the
 * least. Both CompareTo methods compare those packed numbers and reject null with an exception.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using Torvoto.Annotations;

namespace App.SortKeys
{
    /// <summary>
    /// 由四个16位字组成的排序键。
    /// </summary>
    internal class SortKey : GraphicLayoutInfo, IComparable<SortKey>, IComparable
    {
        #region 字段 Fields

        public ushort LowWord;

        public ushort MidLowWord;

        public ushort MidHighWord;

        public ushort HighWord;

        #endregion

        #region 公有方法 Public Methods

        /// <summary>
        /// 把排序键写入到文件中。
        /// </summary>
        /// <param name="writer">写入的对象。</param>
        /// <param name="context">序列化参数。</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Serialize(BinaryWriter writer, SegmentWriteContext context)
        {
            base.Serialize(writer, context);
            WriteUInt16(writer, LowWord);
            WriteUInt16(writer, MidLowWord);
            WriteUInt16(writer, MidHighWord);
            // Low word first: since BinaryWriter is little-endian, these 8 bytes match the
            // little-endian bytes of the value ToKey returns.
            WriteUInt16(writer, HighWord);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CompareTo([NotNull] SortKey other)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            ulong key = ToKey();
            ulong otherKey = GetKeyOf(other);
            // Example: HighWord 1 with the rest 0 packs to 0x0001000000000000, which is larger
            // than HighWord 0 with LowWord 0xFFFF (0xFFFF), so 1 is returned.
            if (key > otherKey)
            {
                return 1;
            }

            if (key == otherKey)
            {
                return 0;
            }

            return -1;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private ulong ToKey()
        {
            return (ulong)HighWord << 48 | (ulong)MidHighWord << 32 | (ulong)MidLowWord << 16 | (ulong)LowWord;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        int IComparable.CompareTo([NotNull] object obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            // 操作符的专用处理。
            if (!(obj is SortKey))
            {
                // Objects of other types are rejected here rather than treated as unequal, so
                // mixing key types in one non-generic sort throws.
                throw new ArgumentException("参数必须是PicFtId类型。");
            }

            return CompareTo(obj as SortKey);
        }
        #endregion

        #region 辅助方法 Helper Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WriteUInt16(object writer, ushort value)
        {
            ((BinaryWriter)writer).Write(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static ulong GetKeyOf(object key)
        {
            return ((SortKey)key).ToKey();
        }
        #endregion
    }
}
