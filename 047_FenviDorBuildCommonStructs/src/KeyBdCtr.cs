/*
 * Reads the soft-keyboard settings of a control: a flag, a window ID and a popup point, and builds
 * a text explanation of the flag. ExplanFlag reports the three single-bit switches, then hands the
 * two three-bit position fields to ExplanHoriz and ExplanVert. All of them write into one
 * StringBuilder, which becomes the flag's Explanation.
 */
using System.IO;
using System.Text;
using Torvoto.Serializer;
namespace FenviDor.Build.Common.Structs 
{ 
    /// <summary>
    /// 软键盘控制使用界面
    /// </summary>
    [StructConvert] 
    internal class KeyBdCtr : StructBase 
    { 
        /// <summary>
        /// _pos starts as an empty Point, so the field is not null before GenerateStructNode runs.
        /// </summary>
        public KeyBdCtr()
        {
            _pos = new Point();
        }
        #region 属性(字段)
        /// <summary>
        /// //bit0(使用弹出键盘)
        ///  //bit1(键盘在指定位置弹出)
        ///  //bit2(自动调整位置)
        ///  //bit8~10(弹出水平位置)-(0-左,1-中,2-右)
        ///  //bit12~14(弹出垂直位置)-(0-上,1-中,2-下)
        /// </summary>
        public uint _flag;
    
        /// <summary>
        /// 窗口ID
        /// </summary>
        public uint _id;
    
        /// <summary>
        /// 弹出位置
        /// </summary>
        public Point _pos;
        #endregion 
        
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            
            var flag =  reader.ReadUInt32(node, "_flag", "_flag", "//bit0(使用弹出键盘)\r\n//bit1(键盘在指定位置弹出)\r\n//bit2(自动调整位置)\r\n//bit8~10(弹出水平位置)-(0-左,1-中,2-右)\r\n//bit12~14(弹出垂直位置)-(0-上,1-中,2-下)\r\n");
            ExplanFlag(flag);
            
            reader.ReadUInt32(node, "_id", "窗口ID", "窗口ID");
            reader.ReadBaseData(node, context, () => new Point(), "_pos", "弹出位置", "->Point");
        }

        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var flag = fieldItem.Value;

            StringBuilder text = new StringBuilder();
            text.Append("flag:");
            text.AppendLine(flag.GetHexStr());
            
            // Bit0 is checked by mask, while bits 1 and 2 use GetBits with a width of 1; for a
            // flag of 0x01 the first of these lines reads ON.
            text.AppendLine((flag & 0x01u)==0x01 ? "bit0(使用弹出键盘):ON" : "bit0(使用弹出键盘):OFF");
            text.AppendLine((flag.GetBits(1, 1))==0x01 ? "bit1(键盘在指定位置弹出):ON" : "bit1(键盘在指定位置弹出):OFF");
            text.AppendLine((flag.GetBits(2, 1))==0x01 ? "bit2(自动调整位置):ON" : "bit2(自动调整位置):OFF");

            // The order of these two calls sets the order of lines in the explanation; each call
            // appends exactly one line.
            ExplanHoriz(text, flag);
            ExplanVert(text, flag);

            fieldItem.Explanation = text.ToString();
        }
        private static void ExplanVert(StringBuilder sb, uint flag)
        {
            var vert = flag.GetBits(12, 3);
            // Three bits allow values 0 to 7 but only 0 to 2 are named; any other value, such as
            // 5, gives the 数据异常 line with the raw number appended.
            switch (vert)
            {
                case 0:
                    sb.AppendLine("bit12~14(弹出垂直位置):0-上");
                    break;
                case 1:
                    sb.AppendLine("bit12~14(弹出垂直位置):1-中");
                    break;
                case 2:
                    sb.AppendLine("bit12~14(弹出垂直位置):2-下");
                    break;
                default:
                    sb.AppendLine("bit12~14(弹出垂直位置)数据异常:" + vert);
                    break;
            }
        }

        private static void ExplanHoriz(StringBuilder sb, uint flag)
        {
            var horiz = flag.GetBits(8, 3);
            // Same scheme as the vertical field: 0 is left, 1 is centre, 2 is right, and for
            // example 3 produces 数据异常:3.
            switch (horiz)
            {
                case 0:
                    sb.AppendLine("bit8~10(弹出水平位置):0-左");
                    break;
                case 1:
                    sb.AppendLine("bit8~10(弹出水平位置):1-中");
                    break;
                case 2:
                    sb.AppendLine("bit8~10(弹出水平位置):2-右");
                    break;
                default:
                    sb.AppendLine("bit8~10(弹出水平位置)数据异常:" + horiz);
                    break;
            }
        }
    }
} 
