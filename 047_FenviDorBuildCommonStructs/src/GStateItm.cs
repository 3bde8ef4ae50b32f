/*
 * Describes one graphic state entry in a binary layout: a 32-bit flag, a 16-bit width and a 16-bit
 * height, then a static component table read through ReadRelativeData. GStateItmOffsTab supplies
 * the type label and the factory that let an offset table produce these entries.
 */
using System.IO;
using Torvoto.Serializer;
namespace FenviDor.Build.Common.Structs 
{ 
    [StructConvert] 
    internal class GStateItm : StructBase 
    { 
        #region 属性(字段)
        public uint _flag;
    
        /// <summary>
        /// 宽度
        /// </summary>
        public ushort _wd;
    
        /// <summary>
        /// 高度
        /// </summary>
        public ushort _ht;
    
        /// <summary>
        /// 静态图形元件表
        /// </summary>
        public TCmpLibFrm _gCmps;
        #endregion 
        
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadUInt32(node, "_flag", "_flag");
            reader.ReadUInt16(node, "_wd", "宽度", "宽度");
            reader.ReadUInt16(node, "_ht", "高度", "高度");
            // Unlike the scalar reads above, this read is passed StartReadPosition and a factory
            // that builds a fresh TCmpLibFrm for the result.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TCmpLibFrm(), "_gCmps", "静态图形元件表", "->TCmpLibFrm", "静态图形元件表", null);
        }
    }
    
    internal class GStateItmOffsTab : ObjectOffsetTab<GStateItm>
    {
        protected override string GetTypeName()
        {
            return "->GStateItm";
        }
        // 此处不会使用到上下文
        protected override GStateItm CreateObject()
        {
            // A new object comes back on every call, so entries created by the table never share
            // state.
            return new GStateItm();
        }
    }
} 
