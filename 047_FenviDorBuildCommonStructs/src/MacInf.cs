/*
 * Reads a macro call reference, a 32-bit flag followed by a GUID that identifies the macro, and
 * gives the node a fixed description.
 */
using System.IO;
using Torvoto.Serializer;
namespace FenviDor.Build.Common.Structs 
{ 
    /// <summary>
    /// 宏指令调用信息(宏指令UID等)
    /// </summary>
    [StructConvert] 
    internal class MacInf : StructBase 
    { 
        public MacInf()
        {
        }
        #region 属性(字段)
        public uint _flag;
    
        /// <summary>
        /// 用UID唯一标识宏指令
        /// </summary>
        public System.Guid Id { get; set; }
        #endregion 
        
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            node.Description = "宏指令调用信息(宏指令UID等)";
            reader.ReadUInt32(node, "_flag","_flag");
            // The value goes into the node under the name _uid; the Id property above is not
            // assigned by this method.
            reader.ReadGuid(node, "_uid", "_uid", "用UID唯一标识宏指令");
        }
    }
} 
