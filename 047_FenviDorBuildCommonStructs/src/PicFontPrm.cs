/*
 * Decodes a bitmap font glyph: a flag whose bits 8–13 give the bits per pixel, then width and
 * height, then pixel data whose size follows from those three values, then 16 font info words. The
 * data length must be computed before the relative read, because ReadBytes needs an explicit
 * count.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    internal class PicFontPrm : StructBase
    {
        /// <summary>
        /// Infos gets 16 slots because field initializers such as InfosLength run before the
        /// constructor body.
        /// </summary>
        public PicFontPrm()
        {
            Infos = new ushort[InfosLength];
        }

        public uint _flag;
        public ushort _wd;
        public ushort _ht;
        public byte[] Data { get; set; }
        public ushort[] Infos { get; set; }
        private readonly int InfosLength = 16;

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);

            var flagItem = reader.ReadUInt32(node, "_flag", "_flag", "//bit0()\r\n//bit8~13(像素位数nBits)//120104:\r\n");

            ExplanFlag(flagItem);

            var wd = reader.ReadUInt16(node, "_wd", "宽度", null).Value;
            var ht = reader.ReadUInt16(node, "_ht", "高度", null).Value;

            // Each row rounds up to whole bytes and is then multiplied by the height: width 10, 1
            // bit per pixel and height 12 give (10 + 7) / 8 = 2 bytes per row, 24 bytes in all. A
            // result above int.MaxValue makes Convert.ToInt32 throw.
            var len = Convert.ToInt32(((wd * ((flagItem.Value & 0x3f00) >> 8) + 7) / 8) * ht);

            var data = reader.ReadRelativeData(StartReadPosition, node, context, t => reader.ReadBytes(t, len, "_data", "_data"), "_data", "图片数据", "->Byte[]");
            // Marks the node as raw binary rather than structured data.
            data.NodeType = StructNodeType.BinaryData;

            // The 16 info words follow the data reference and are read in place.
            reader.ReadUInt16Array(node, InfosLength, "_infs", "字体的相关信息");
        }

        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var flag = fieldItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());

            sb.Append("bit8~13(像素位数nBits):");
            sb.AppendLine(flag.GetBits(8, 6).ToString(CultureInfo.InvariantCulture));

            fieldItem.Explanation = sb.ToString();
        }
    }
}
