/*
 * Reads an audio reference: a 16-bit flag explained by ExplanFlag, then a 16-bit audio id that
 * SearchHelper registers so the field can be found by audio search.
 */
using System.IO;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    internal class AudioInf : StructBase
    {
        public ushort _flag;
        public ushort _id; //音频ID

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);

            ExplanFlag(reader.ReadUInt16(node, "_flag", "_flag", "//bit1(循环音频直到恢复)"));
            SearchHelper.InitSearchAudioInfo(reader.ReadUInt16(node, "_id", "_id"));
        }

        /// <summary>
        /// Writes a line with the hex value, then the state of bit1 only; flag 0x2 gives ON, while
        /// 0x1 gives OFF because bit0 is not looked at.
        /// </summary>
        private static void ExplanFlag(FieldItem<ushort> fieldItem)
        {
            var value = fieldItem.Value;
            var builder = new StringBuilder();
            builder.Append("flag:");
            builder.AppendLine(value.GetHexStr());
            builder.Append((((value) >> 1) & 1) == 1 ? "bit1(循环音频直到恢复):ON" : "bit1(循环音频直到恢复):OFF");

            fieldItem.Explanation = builder.ToString();
        }
    }
}
