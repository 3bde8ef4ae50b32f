/*
 * Reads the language segment header and publishes the language count into the shared
 * GenerateContext.
 */
using System.IO;
using Torvoto.Serializer;
namespace FenviDor.Build.Common.Structs 
{ 
    /// <summary>
    /// 字符串文本段[7]
    /// </summary>
    [StructConvert] 
    internal class LangSeg : StructBase 
    { 
        #region 属性(字段)
        /// <summary>
        /// 保留
        /// </summary>
        public uint _flag;
    
        /// <summary>
        /// 语种数
        /// </summary>
        public ushort _nLangs;
    
        /// <summary>
        /// 初始语种号
        /// </summary>
        public ushort _iLang;
        #endregion 
        
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadUInt32(node, "_flag", "_flag");
            // Storing _nLangs on the context lets later reads that share this context use the
            // count, so this segment has to be processed before anything that relies on
            // LanguageCount.
            context.LanguageCount = (reader.ReadUInt16(node, "_nLangs", "语种数")).Value;
            reader.ReadUInt16(node, "_iLang", "初始语种号", "初始语种号(0~_nLangs-1)");
        }
    }
} 
