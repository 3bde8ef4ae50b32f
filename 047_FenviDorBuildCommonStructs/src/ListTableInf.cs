/*
 * Reads the list table's appearance: a flag, two brushes for the grid and title backgrounds, and
 * two pens for the outer frame and the dividers. It then explains the flag's row and column
 * divider bits.
 */
using System.IO;
using System.Text;
using Torvoto.Serializer;
namespace FenviDor.Build.Common.Structs 
{ 
    [StructConvert] 
    internal class ListTableInf : StructBase 
    { 
        /// <summary>
        /// All four drawing members start as fresh objects, so none is null before
        /// GenerateStructNode runs.
        /// </summary>
        public ListTableInf()
        {
            _gridBrh = new TBrush();
            _titleBrh = new TBrush();
            _frmPen = new TPen();
            _divPen = new TPen();
        }
        #region 属性(字段)
        /// <summary>
        /// //bit8(显示行分隔线)
        ///  //bit9(显示列分隔线)
        /// </summary>
        public uint _flag;
    
        /// <summary>
        /// 表格背景色
        /// </summary>
        public TBrush _gridBrh;
    
        /// <summary>
        /// 标题背景色
        /// </summary>
        public TBrush _titleBrh;
    
        /// <summary>
        /// 外框线
        /// </summary>
        public TPen _frmPen;
    
        /// <summary>
        /// 分隔线
        /// </summary>
        public TPen _divPen;
        #endregion 
        
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            var flag =  reader.ReadUInt32(node, "_flag", "_flag", "//bit8(显示行分隔线)\r\n//bit9(显示列分隔线)");
            ExplanFlag(flag);
            
            // The four reads run in the order the fields are declared: grid brush, title brush,
            // frame pen, divider pen.
            reader.ReadBaseData(node, context, () => new TBrush(), "_gridBrh", "表格背景色", "->TBrush");
            reader.ReadBaseData(node, context, () => new TBrush(), "_titleBrh", "标题背景色", "->TBrush");
            reader.ReadBaseData(node, context, () => new TPen(), "_frmPen", "外框线", "->TPen");
            reader.ReadBaseData(node, context, () => new TPen(), "_divPen", "分隔线", "->TPen");
        }
        
        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            uint flag = fieldItem.Value;
            StringBuilder text = new StringBuilder();
            text.Append("flag:");
            text.AppendLine(flag.GetHexStr());
            
            // Only bits 8 and 9 are reported; any other set bits of the flag appear only in the
            // hex value on the first line.
            text.AppendLine((flag.GetBits(8,1)) == 0x01 ? "bit8(显示行分隔线):ON" : "bit8(显示行分隔线):OFF");
            // Append, not AppendLine, leaves the explanation without a trailing newline.
            text.Append((flag.GetBits(9,1)) == 0x01 ? "bit9(显示列分隔线):ON" : "bit9(显示列分隔线):OFF");
            
            fieldItem.Explanation = text.ToString();
        }
    }
} 
