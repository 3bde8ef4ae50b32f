/*
 * Reads a gauge needle's shape: a style flag, three signed sizes for needle width, needle length
 * and axis radius, then border pens and fill brushes for the needle and the axis. It also explains
 * the flag as a style number.
 */
using System.IO;
using System.Text;
using Torvoto.Serializer;
namespace FenviDor.Build.Common.Structs 
{ 
    [StructConvert] 
    internal class MeterShape : StructBase 
    { 
        /// <summary>
        /// The four drawing members are created up front, so none is null before GenerateStructNode
        /// runs.
        /// </summary>
        public MeterShape()
        {
            _meterPen = new TPen();
            _meterBrh = new TBrush();
            _axisPen = new TPen();
            _axisBrh = new TBrush();
        }
        #region 属性(字段)
        /// <summary>
        /// bit0~7(表针样式)-(1-样式1,2-样式2,...依此类推)
        /// </summary>
        public uint _flag;
    
        /// <summary>
        /// 表针宽度
        /// </summary>
        public int _meterWd;
    
        /// <summary>
        /// 表针长度
        /// </summary>
        public int _meterHt;
    
        /// <summary>
        /// 轴心半径
        /// </summary>
        public int _axisRadius;
    
        /// <summary>
        /// 表针边框
        /// </summary>
        public TPen _meterPen;
    
        /// <summary>
        /// 表针颜色
        /// </summary>
        public TBrush _meterBrh;
    
        /// <summary>
        /// 轴心边框
        /// </summary>
        public TPen _axisPen;
    
        /// <summary>
        /// 轴心颜色
        /// </summary>
        public TBrush _axisBrh;
        #endregion 
        
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            var flag =  reader.ReadUInt32(node, "_flag", "_flag", "bit0~7(表针样式)-(1-样式1,2-样式2,...依此类推)");
            ExplanFlag(flag);
            
            // The three sizes are read as signed 32-bit values, in the order width, length,
            // radius.
            reader.ReadInt32(node, "_meterWd", "表针宽度", "表针宽度");
            reader.ReadInt32(node, "_meterHt", "表针长度", "表针长度");
            reader.ReadInt32(node, "_axisRadius", "轴心半径", "轴心半径");
            // Pen and brush reads alternate, needle pair first and axis pair second, matching the
            // declaration order.
            reader.ReadBaseData(node, context, () => new TPen(), "_meterPen", "表针边框", "->TPen", "表针边框");
            reader.ReadBaseData(node, context, () => new TBrush(), "_meterBrh", "表针颜色", "->TBrush", "表针颜色");
            reader.ReadBaseData(node, context, () => new TPen(), "_axisPen", "轴心边框", "->TPen", "轴心边框");
            reader.ReadBaseData(node, context, () => new TBrush(), "_axisBrh", "轴心颜色", "->TBrush", "轴心颜色");
        }
        
        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var flag = fieldItem.Value;
            
            StringBuilder text = new StringBuilder();
            text.Append("flag:");
            // The hex line shows the whole flag, including the bits above 7 that the style text
            // drops: a flag of 0x0103 is masked to 0x03 and shown as 样式4.
            text.AppendLine(flag.GetHexStr());
            
            // The style number is shown as bits 0 to 7 plus 1. For example, a flag of 1 is shown
            // as 样式2.
            text.AppendLine("bit0~7(表针样式):样式" + ((flag & 0xFF) + 1));
            
            fieldItem.Explanation = text.ToString();
        }
    }
} 
