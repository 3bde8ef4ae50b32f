/*
 * Decodes a font record from a binary stream into a display node. It reads a 32-bit flag, the font
 * id, the size, a nested brush, the horizontal scale, the row and column spacing, a reserved word
 * and a nested shadow, in that fixed order. The flag is decoded bit by bit into readable text
 * attached to the flag field. Bits 8–9 of the same flag also decide which kind of search entry is
 * attached to the id field. The read path only fills the node and does not assign the public
 * fields; the constructor only makes sure the nested brush and shadow exist.
 */
using System;
using System.IO;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    internal class TFont : StructBase
    {
        public UInt32 _flag;

        /// <summary>
        /// 字体类型码 注1:字体类型码_id是矢量字体库或图片字体库的字体ID号。
        /// 矢量字体库的条目内容是矢量字体类型ID对应的TTF字体文件。
        /// 图片字体库的条目内容是字符的点阵位图数据。
        /// 注3:图片字体库的条目ID由图片字体类型ID、字号、字符编码、字体属性等组成。
        /// </summary>
        public UInt16 _id;

        /// <summary>
        /// 字体号
        /// </summary>
        public UInt16 _size;

        /// <summary>
        /// 字体填充
        /// </summary>
        public TBrush _brh;

        /// <summary>
        /// 缩放值，即横向缩放_sclVal%
        /// </summary>
        public UInt16 _sclVal;

        /// <summary>
        /// 行间距
        /// </summary>
        public UInt16 _rowSpace;

        /// <summary>
        /// 字间距
        /// </summary>
        public UInt16 _colSpace;

        /// <summary>
        /// 保留填零
        /// </summary>
        public UInt16 _res;

        /// <summary>
        /// 阴影
        /// </summary>
        public TShadow _shd;

        public TFont()
        {
            // Both nested structs are created up front, so _brh and _shd are never null on a new
            // instance.
            _brh = new TBrush();
            _shd = new TShadow();
        }

        /// <summary>
        /// 生成结构类型对应的弹出节点
        /// </summary>
        /// <param name="node">要填充的节点</param>
        public override void GenerateStructNode(BinaryReader reader, StructNode node,
            GenerateContext context)
        {
            // The reads below consume the stream in the record's byte order, so moving, adding or
            // dropping any one of them shifts every later field.
            base.GenerateStructNode(reader, node, context);
            node.Description = "\r\n" +
           "【注1】字体类型码_id是矢量字体库或图片字体库的字体ID号。\r\n" +
"【注2】矢量字体库的条目内容是矢量字体类型ID对应的TTF字体文件。\r\n" +
"\t   图片字体库的条目内容是字符的点阵位图数据。\r\n" +
"【注3】图片字体库的条目ID由图片字体类型ID、字号、字符编码、字体属性等组成。\r\n";

            // The flag is read first because both its explanation and the search-info choice for
            // _id depend on its value.
            var flagItem = reader.ReadUInt32(node, "_flag", "_flag",
                "//bit0(斜体)\r\n" +
                    "//bit1(粗体)\r\n" +
                    "//bit2(下划线)\r\n" +
                    "//bit4~5(对齐方式)-(0-左,1-中,2-右)\r\n" +
                    "//bit8~9(字体类型)-(0-矢量,1-图片)\r\n" +
                    "//bit12(横向缩放)\r\n" +
                    "//bit13(阴影)\r\n" +
                    "//bit14(纵向显示)\r\n" +
                    "//bit30(标识字符元件)\r\n" +
                    "//bit31(标识等宽)\r\n"
                );
            //说明Flag
            ExplanFlag(flagItem);
            //——图片字体号或矢量字体号，_id
            InitSearchFontInfo(reader.ReadUInt16(node, "_id", "字体类型码",
                "字体类型码"), flagItem.Value);
            //——字号
            reader.ReadUInt16(node, "_size", "字号", "字号");
            //——字体填充
            reader.ReadBaseData(node, context, () => new TBrush(), "_brh",
                "字体填充", "->TBrush");
            //——横向缩放，_sclVal
            reader.ReadUInt16(node, "_sclVal", "缩放值", "缩放值，即横向缩放_sclVal%");
            //——行间距
            reader.ReadUInt16(node, "_rowSpace", "行间距", "行间距");
            //——字间距
            reader.ReadUInt16(node, "_colSpace", "字间距", "字间距");
            //——保留填零
            reader.ReadUInt16(node, "_res", "保留填零", "保留填零");
            //——阴影
            reader.ReadBaseData(node, context, () => new TShadow(), "_shd",
                "阴影", "->TShadow");
        }

        /// <summary>
        /// 初始化中添加搜索文本信息
        /// </summary>
        private static void InitSearchFontInfo(FieldItem<UInt16> fieldItem, UInt32 flag)
        {
            // Throws for a null field item. Otherwise the id gets at most one search entry, chosen
            // from bits 8–9 of the flag: 0 adds a vector (TtFont) entry, 1 adds a picture
            // (PicFont) entry, and 2 or 3 add nothing. Example: flag 0x0103 gives (0x0103 >> 8) &
            // 3 = 1, so the id is indexed as a picture font.
            if (fieldItem == null) { throw new ArgumentNullException("fieldItem"); }
            if (fieldItem.Value < 0) { return; }
            if (((flag >> 8) & 0x03) == 0x00)
            {
                fieldItem.SearchInfos.Add(
                    new SearchInfo<uint>(SearchType.TtFont, fieldItem.Value));
            }
            else if (((flag >> 8) & 0x03) == 0x01)
            {
                fieldItem.SearchInfos.Add(
                    new SearchInfo<uint>(SearchType.PicFont, fieldItem.Value));
            }
        }

        /// <summary>
        /// 解释段标志
        /// </summary>
        private static void ExplanFlag(FieldItem<UInt32> fieldItem)
        {
            // Builds the explanation as the hex value followed by one line per described bit
            // group, then stores it on the field; bits 3, 6–7, 10–11 and 15–29 are not described.
            // Example: 0x00002003 reports italic ON, bold ON, underline OFF, alignment 0-left,
            // font type 0-vector, scale OFF and shadow ON.
            var value = fieldItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(value.GetHexStr());
            sb.AppendLine(0x01 == (value & 0x01) ? "bit0(斜体):ON" : "bit0(斜体):OFF");
            sb.AppendLine(0x01 == ((value >> 1) & 0x01)
                ? "bit1(粗体):ON"
                : "bit1(粗体):OFF");
            sb.AppendLine(0x01 == ((value >> 2) & 0x01)
                ? "bit2(下划线):ON"
                : "bit2(下划线):OFF");

            // Alignment (bits 4–5) is explained before font type (bits 8–9), so the lines come out
            // in ascending bit order.
            ExplanType(sb, value);
            ExplanFont(sb, value);
            sb.AppendLine(0x01 == ((value >> 12) & 0x01)
                ? "bit12(横向缩放):ON"
                : "bit12(横向缩放):OFF");
            sb.AppendLine(0x01 == ((value >> 13) & 0x01)
                ? "bit13(阴影):ON"
                : "bit13(阴影):OFF");
            sb.AppendLine(0x01 == ((value >> 14) & 0x01)
                ? "bit14(纵向显示):ON"
                : "bit14(纵向显示):OFF");
            sb.AppendLine(0x01 == ((value >> 30) & 0x01)
                ? "bit30(字符元件):ON"
                : "bit30(数值元件):OFF");
            sb.AppendLine(0x01 == ((value >> 31) & 0x01)
                ? "bit31(等宽):ON"
                : "bit31(不等宽):OFF");
            fieldItem.Explanation = sb.ToString();
        }

        /// <summary>
        /// 解释字体Flag
        /// </summary>
        private static void ExplanFont(StringBuilder sb, uint flag)
        {
            // Masks the two bits 8–9. Values 2 and 3 fall to the default branch and are printed as
            // abnormal data with the raw value appended.
            var fontFlag = (flag >> 8) & 0x03;
            switch (fontFlag)
            {
                case 0x00:
                    sb.AppendLine("bit8~9(字体类型):0-矢量");
                    break;
                case 0x01:
                    sb.AppendLine("bit8~9(字体类型):1-图片");
                    break;
                default:
                    sb.AppendLine("bit8~9(字体类型)数据异常" + fontFlag);
                    break;
            }
        }

        /// <summary>
        /// 解释类型Flag
        /// </summary>
        private static void ExplanType(StringBuilder sb, uint flag)
        {
            // Uses the same pattern for alignment at bits 4–5: 0, 1 and 2 map to left, centre and
            // right, and 3 is reported as abnormal with its value.
            var typeFlag = (flag >> 4) & 0x03;
            switch (typeFlag)
            {
                case 0x00:
                    sb.AppendLine("bit4~5(对齐方式):0-左");
                    break;
                case 0x01:
                    sb.AppendLine("bit4~5(对齐方式):1-中");
                    break;
                case 0x02:
                    sb.AppendLine("bit4~5(对齐方式):2-右");
                    break;
                default:
                    sb.AppendLine("bit4~5(对齐方式)数据异常:" + typeFlag);
                    break;
            }
        }
    }
}
