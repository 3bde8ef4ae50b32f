/*
 * Reads a font record from a binary stream into a StructNode tree. The fields are read in a fixed
 * order: a 32-bit flag, a 16-bit font type id, the size, a nested TBrush, the scale value, row and
 * column spacing, a reserved word and a nested TShadow. At the top level (empty parentId) it also
 * fills in the node description and attaches a readable decoding of the flag bits to the flag
 * field. It then registers a lookup on the font id whose kind depends on flag bits 8–9. Nested
 * reads skip these extras and only record where the record starts in the stream.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using FenviDor.Spy.Common.Util;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 字体STRUCT
    /// </summary>
    public partial class TFont : StructBase
    {
        /// <summary>
        /// 标志
        /// </summary>

        /// <summary>
        /// 字体类型码
        /// </summary>

        /// <summary>
        /// 字号
        /// </summary>

        /// <summary>
        /// 字体填充
        /// </summary>

        /// <summary>
        /// 缩放值
        /// </summary>

        /// <summary>
        /// 行间距
        /// </summary>

        /// <summary>
        /// 字间距
        /// </summary>

        /// <summary>
        /// 保留
        /// </summary>

        /// <summary>
        /// 阴影
        /// </summary>


        /// <summary>
        /// 生成节点树
        /// </summary>
        /// <param name="reader">二进制读取流</param>
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            // Numbers the two nested structures in read order: TBrush gets 0 and TShadow gets 1.
            int currentId = 0;
            // Top-level reads let the base class set up the node; nested reads instead capture the
            // current stream position as StartReadPosition.
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
                node.Description = "\r\n【注1】字体类型码_id是矢量字体库或图片字体库的字体ID号。\r\n" +
                    "【注2】矢量字体库的条目内容是矢量字体类型ID对应的TTF字体文件。\r\n" +
                    "\t   图片字体库的条目内容是字符的点阵位图数据。\r\n" +
                    "【注3】图片字体库的条目ID由图片字体类型ID、字号、字符编码、字体属性等组成。\r\n";
            }
            else
            {
                StartReadPosition = reader.BaseStream.Position;
            }
            // The read order must match the binary layout exactly, since each read advances the
            // stream; dropping or reordering a read shifts every later field.
            var flagField = reader.ReadUInt32(node, "_flag", "_flag", "//bit0(斜体)\r\n" +
                "//bit1(粗体)\r\n" +
                "//bit2(下划线)\r\n" +
                "//bit4~5(对齐方式)-(0-左,1-中,2-右)\r\n" +
                "//bit8~9(字体类型)-(0-矢量,1-图片)\r\n" +
                "//bit12(横向缩放)\r\n" +
                "//bit13(阴影)\r\n" +
                "//bit14(纵向显示)\r\n" +
                "//bit30(标识字符元件)\r\n" +
                "//bit31(标识等宽)\r\n", null, parentId, false);
            var f_type = reader.ReadUInt16(node, "_id", "字体类型码", "字体类型码", parentId);
            // Both decodings apply only to the top-level node, and both need the flag and the id
            // to have been read first.
            if (string.IsNullOrEmpty(parentId))
            {
                ExplanFlag(flagField);
                InitSearchFontInfo(f_type, flagField.Value);
            }
            reader.ReadUInt16(node, "_size", "字号", "字号", parentId);
            // The post-increment passes 0 here and leaves currentId at 1 for the shadow read
            // below.
            reader.ReadBaseData(node, context, () => { return new TBrush(); }, "_brh",
                        "字体填充", "->TBrush", null, null, parentId, currentId++);

            // The value is a percentage of horizontal scaling, so 150 means 150% width.
            reader.ReadUInt16(node, "_sclVal", "缩放值", "缩放值，即横向缩放_sclVal%", parentId);

            reader.ReadUInt16(node, "_rowSpace", "行间距", "行间距", parentId);

            reader.ReadUInt16(node, "_colSpace", "字间距", "字间距", parentId);

            reader.ReadUInt16(node, "_res", "保留填零", "保留填零", parentId);

            reader.ReadBaseData(node, context, () => { return new TShadow(); }, "_shd",
                       "阴影", "->TShadow", null, null, parentId, currentId++);
        }


        /// <summary>
        /// 创建默认字体信息实例
        /// </summary>
        /// <param name="fieldItem"></param>
        /// <param name="flag"></param>
        private static void InitSearchFontInfo(FieldItem<ushort> fieldItem, uint flag)
        {
            // A null field item is rejected before anything is added to its search list.
            if (fieldItem == null)
            {
                throw new ArgumentNullException("fieldItem");
            }
            if (fieldItem.Value < 0)
            {
                return;
            }
            // Bits 8–9 select the lookup kind: 0 adds a TtFont search on the id, 1 adds a PicFont
            // search, and 2 or 3 add nothing. For example, flag 0x0100 gives (0x0100 >> 8) & 3 =
            // 1, which is a PicFont search.
            if ((flag >> 8 & 0x03) == 0)//矢量
            {
                fieldItem.SearchInfos.Add(new SearchInfo<uint>(SearchType.TtFont, fieldItem.Value));
            }
            else
                if ((flag >> 8 & 0x03) == 1)//图片
                {
                    fieldItem.SearchInfos.Add(new SearchInfo<uint>(SearchType.PicFont, fieldItem.Value));
                }
        }

        /// <summary>
        /// 解释标志位
        /// </summary>
        /// <param name="fieldItem"></param>
        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            // Builds a multi-line text holding the flag in hex followed by each documented bit in
            // ascending bit order, and stores it as the field's Explanation, replacing any earlier
            // text.
            uint flag = fieldItem.Value;
            StringBuilder stb = new StringBuilder();
            stb.Append("flag:");
            stb.AppendLine(flag.GetHexStr());
            // Each single-bit test shifts the bit down and masks it with 1. For example, flag
            // 0x2003 shows italic ON, bold ON and bit13 shadow ON.
            stb.AppendLine(((flag & 0x01) == 1) ? "bit0(斜体):ON" : "bit0(斜体):OFF");
            stb.AppendLine(((flag >> 1 & 0x01) == 1) ? "bit1(粗体):ON" : "bit1(粗体):OFF");
            stb.AppendLine(((flag >> 2 & 0x01) == 1) ? "bit2(下划线):ON" : "bit2(下划线):OFF");
            // ExplanType decodes bits 4–5 (alignment) and ExplanFont decodes bits 8–9 (font type);
            // calling them here keeps the text in bit order.
            ExplanType(stb, flag);
            ExplanFont(stb, flag);

            stb.AppendLine(((flag >> 12 & 0x01) == 1) ? "bit12(横向缩放):ON" : "bit12(横向缩放):OFF");
            stb.AppendLine(((flag >> 13 & 0x01) == 1) ? "bit13(阴影):ON" : "bit13(阴影):OFF");
            stb.AppendLine(((flag >> 14 & 0x01) == 1) ? "bit14(纵向显示):ON" : "bit14(纵向显示):OFF");
            // For bits 30 and 31 the OFF text names the alternative (numeric component,
            // non-monospaced) instead of just saying OFF.
            stb.AppendLine(((flag >> 30 & 0x01) == 1) ? "bit30(字符元件):ON" : "bit30(数值元件):OFF");
            stb.AppendLine(((flag >> 31 & 0x01) == 1) ? "bit31(等宽):ON" : "bit31(不等宽):OFF");

            fieldItem.Explanation = stb.ToString();
        }

        private static void ExplanFont(StringBuilder sb, uint flag)
        {
            // This is a two-bit field, so values 2 and 3 have no name and are reported as abnormal
            // together with the raw value.
            var type = (flag >> 8) & 0x03;
            switch (type)
            {
                case 0:
                    sb.AppendLine("bit8~9(字体类型):0-矢量");
                    break;
                case 1:
                    sb.AppendLine("bit8~9(字体类型):1-图片");
                    break;
                default:
                    sb.AppendLine("bit8~9(字体类型)数据异常" + type);
                    break;
            }
        }

        private static void ExplanType(StringBuilder sb, uint flag)
        {
            // Bits 4–5 hold the alignment 0–2; for example, flag 0x0010 gives 1, which is centred.
            // A value of 3 is reported as abnormal.
            var type = (flag >> 4) & 0x03;
            switch (type)
            {
                case 0:
                    sb.AppendLine("bit4~5(对齐方式):0-左");
                    break;
                case 1:
                    sb.AppendLine("bit4~5(对齐方式):1-中");
                    break;
                case 2:
                    sb.AppendLine("bit4~5(对齐方式):2-右");
                    break;
                default:
                    sb.AppendLine("bit4~5(对齐方式)数据异常:" + type);
                    break;
            }
        }
    }
}
