/*
 * Reads an input-order entry as three 32-bit unsigned words in fixed order: flag, sequence number
 * and group number, each labelled for display.
 */
using System.IO;
using Torvoto.Serializer;
namespace FenviDor.Build.Common.Structs 
{ 
    [StructConvert] 
    internal class InputSeq : StructBase 
    { 
        #region 属性(字段)
        /// <summary>
        /// //bit0(输入完成后不再按次序输入)
        /// </summary>
        public uint _flag;
    
        /// <summary>
        /// 输入次序编号
        /// </summary>
        public uint _seqNo;
    
        /// <summary>
        /// //群组编号(0表示未使用群组)
        /// </summary>
        public uint _grpNo;
        #endregion 
        
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadUInt32(node, "_flag", "_flag", "//bit0(输入完成后不再按次序输入)");
            reader.ReadUInt32(node, "_seqNo", "输入次序编号", "输入次序编号");
            // A group number of 0 means no group is used, so 0 is a valid value here and not a
            // missing one.
            reader.ReadUInt32(node, "_grpNo", "群组编号", "群组编号(0表示未使用群组)");
        }
    }
} 
