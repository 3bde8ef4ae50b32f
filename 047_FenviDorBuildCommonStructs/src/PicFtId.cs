/*
 * Key of a picture-font library entry, made of flag, character code, size and font type, each 16
 * bits. GenerateStructNode reads them in that order and annotates the flag and the character.
 * CompareTo orders keys by packing all four fields into one 64-bit number.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using Torvoto.Annotations;

namespace FenviDor.Build.Common.Structs
{
    internal class PicFtId : StructBase, IComparable<PicFtId>, IComparable
    {
        public ushort _flag;
        public ushort _ch;
        public ushort _size;
        public ushort _id;

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            node.Description = "图片字体库的条目ID";

            var flagItem = reader.ReadUInt16(node, "_flag", "_flag",
                                             "//bit0(斜体)\r\n" +
                                             "//bit1(粗体)\r\n" +
                                             "//bit2(下划线)\r\n" +
                                             "//bit8~15(横向缩放值)-(范围25-200)"
            );
            ExplanFlag(flagItem);

            var chItem = reader.ReadUInt16(node, "_ch", "字符编码", null);
            // Shows the code as the single UTF-16 character it denotes, so 0x41 appears as "A".
            chItem.Explanation = new string((char) chItem.Value, 1);

            reader.ReadUInt16(node, "_size", "字号", null);
            reader.ReadUInt16(node, "_id", "字体类型码", null);
        }

        private static void ExplanFlag(FieldItem<ushort> fieldItem)
        {
            var flag = fieldItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());

            sb.AppendLine((flag & 1) == 1 ? "bit0(斜体):ON" : "bit0(斜体):OFF");
            sb.AppendLine((flag >> 1 & 1) == 1 ? "bit1(粗体):ON" : "bit1(粗体):OFF");
            sb.AppendLine((flag >> 2 & 1) == 1 ? "bit2(下划线):ON" : "bit2(下划线):OFF");
            // Bit 7 (custom encoding) is decoded here in addition to the bits named in the field
            // description.
            sb.AppendLine((flag >> 7 & 1) == 1 ? "bit7(自定义编码):ON" : "bit7(自定义编码):OFF");

            sb.Append("bit8~15(横向缩放值):");
            sb.AppendLine(flag.GetBits(8, 8).ToString(CultureInfo.InvariantCulture));

            fieldItem.Explanation = sb.ToString();
        }

        /// <summary>
        /// Orders by _id first, then _size, _ch and _flag, because GetTotal places them in
        /// descending 16-bit slots of one ulong. A null argument throws instead of sorting first.
        /// </summary>
        public int CompareTo([NotNull] PicFtId other)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            var thisTotal = GetTotal();
            var otherTotal = other.GetTotal();
            if (thisTotal > otherTotal)
            {
                return 1;
            }
            if (thisTotal == otherTotal)
            {
                return 0;
            }
            if (thisTotal < otherTotal)
            {
                return -1;
            }

            throw new InvalidOperationException();
        }

        /// <summary>
        /// Each 16-bit field gets its own slot, using multipliers of 2^48, 2^32 and 2^16, so no two
        /// fields overlap. Example: _id 1, _size 16, _ch 0x41 and _flag 0 give 0x0001001000410000.
        /// </summary>
        private ulong GetTotal()
        {
            return (ulong)(_id * 281474976710656ul + _size * 4294967296ul + _ch * 65536ul + _flag);
        }

        /// <summary>
        /// Non-generic entry point: it rejects null and any object that is not a PicFtId with
        /// exceptions, then defers to the typed CompareTo.
        /// </summary>
        int IComparable.CompareTo([NotNull] object obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            if (!(obj is PicFtId))
            {
                throw new ArgumentException("参数必须是PicFtId类型。");
            }

            return CompareTo(obj as PicFtId);
        }
    }
}
