/*
 * Reads an indicator-light control block: a flag with three on/off options, a control register, a
 * flash period, a pen and a brush. It also attaches a per-bit explanation to the flag.
 */
using System.IO;
using System.Text;
using Torvoto.Serializer;
namespace FenviDor.Build.Common.Structs 
{ 
    [StructConvert] 
    internal class LedCtrl : StructBase 
    { 
        #region 属性(字段)
        /// <summary>
        /// //bit0(使用闪烁)
        ///  //bit1(改变边框颜色)
        ///  //bit2(改变画刷)
        /// </summary>
        public uint _flag;
    
        /// <summary>
        /// 控制寄存器
        /// </summary>
        public Var _ctl;
    
        /// <summary>
        /// 闪烁周期
        /// </summary>
        public uint _flshTm;
    
        /// <summary>
        /// 画笔
        /// </summary>
        public TPen _pen;
    
        /// <summary>
        /// 画刷
        /// </summary>
        public TBrush _brh;
        #endregion 
        
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            // The node gets a fixed description, 指示灯控制, that does not depend on the data read.
            node.Description = "指示灯控制";
            
            var flagItem = reader.ReadUInt32(node,"_flag","_flag", "//bit0(使用闪烁)\r\n//bit1(改变边框颜色)\r\n//bit2(改变画刷)");
            ExplanFlag(flagItem);
            
            // The control register is the only member here read with StartReadPosition; the flash
            // period, pen and brush that follow use plain reads or ReadBaseData.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_ctl", "控制寄存器", "->Var", "控制寄存器", null);

            reader.ReadUInt32(node, "_flshTm", "闪烁周期");
            
            reader.ReadBaseData(node, context, () => new TPen(), "_pen", "画笔", "->TPen");

            reader.ReadBaseData(node, context, () => new TBrush(), "_brh", "画刷", "->TBrush");
        }

        private void ExplanFlag(FieldItem<uint> flagItem)
        {
            var flag = flagItem.Value;
            
            StringBuilder text = new StringBuilder();
            text.Append("flag:");
            text.AppendLine(flag.GetHexStr());
            
            text.AppendLine((flag & 0x01) == 0x01 ? "bit0(使用闪烁):ON" : "bit0(使用闪烁):OFF");
            text.AppendLine((flag.GetBits(1,1)) == 0x01 ? "bit1(改变边框颜色):ON" : "bit1(改变边框颜色):OFF");
            // The last bit uses Append instead of AppendLine, so the explanation has no trailing
            // newline; a flag of 0x05, for example, gives ON, OFF, ON.
            text.Append((flag.GetBits(2,1)) == 0x01 ? "bit2(改变画刷):ON" : "bit2(改变画刷):OFF");
            
            flagItem.Explanation = text.ToString();
        }
    }
} 
