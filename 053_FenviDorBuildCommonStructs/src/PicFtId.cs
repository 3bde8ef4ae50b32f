/*
 * Identifies a picture-font glyph by four 16-bit fields, written in declaration order. Identifiers
 * are ordered by packing the fields into one 64-bit key, with _id most significant, then _size,
 * _ch and _flag.
 */
using System;
using Torvoto.Annotations;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class PicFtId : StructBase, IComparable<PicFtId>, IComparable
    {
        public ushort _flag;
        public ushort _ch;
        public ushort _size;
        public ushort _id;

        public override void Write(System.IO.BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            writer.Write(_flag);
            writer.Write(_ch);
            writer.Write(_size);
            writer.Write(_id);
        }

        /// <summary>
        /// Null throws ArgumentNullException. Otherwise the packed keys are compared, so 0 comes
        /// back only when all four fields match.
        /// </summary>
        public int CompareTo([NotNull] PicFtId other)
        {
            if(other == null)
            {
                throw new ArgumentNullException("other");
            }

            var thisTotal = GetTotal();
            var otherTotal = other.GetTotal();

            if (thisTotal > otherTotal)
            {
                return 1;
            }

            if(thisTotal == otherTotal)
            {
                return 0;
            }

            if (thisTotal < otherTotal)
            {
                return -1;
            }

            throw new InvalidOperationException();
        }

        private ulong GetTotal()
        {
            // Each ushort occupies its own 16-bit lane, so nothing overlaps or overflows. For
            // example, _id=1 with zeros elsewhere gives 2^48 = 281474976710656, which is larger
            // than _id=0 with _size=65535, giving 65535 * 2^32.
            return _id * (1ul << 48) + _size * (1ul << 32) + _ch * (1ul << 16) + _flag;
        }

        /// <summary>
        /// Rejects null with ArgumentNullException and any non-PicFtId with ArgumentException, then
        /// defers to the typed CompareTo.
        /// </summary>
        int IComparable.CompareTo([NotNull] object obj)
        {
            if(obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            if(!(obj is PicFtId))
            {
                throw new ArgumentException("参数必须是PicFtId类型。");
            }

            return CompareTo(obj as PicFtId);
        }
    }
}
