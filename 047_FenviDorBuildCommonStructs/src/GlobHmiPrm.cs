/*
 * Reads the global HMI parameter block as three consecutive 32-bit unsigned values after whatever
 * the base class reads: flag, PID and OEM ID, each labelled for display.
 */
using System.IO;
using Torvoto.Serializer;
namespace FenviDor.Build.Common.Structs 
{ 
    /// <summary>
    /// %HMI组态参数存于gHandles[0]引导数据区
    /// </summary>
    [StructConvert] 
    internal class GlobHmiPrm : StructBase 
    { 
        #region 属性(字段)
        /// <summary>
        /// //bit0(_oemid字段存在)， bit1(开启定制互斥)
        /// </summary>
        public uint _flag;
    
        /// <summary>
        /// //HMI的PID
        /// </summary>
        public uint _pid;
    
        /// <summary>
        /// //OEM ID
        /// </summary>
        public uint _oemid;
        #endregion 
        
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            // Per the label, bit0 of this flag says whether _oemid is present, but the reads below
            // do not check it, so this block always spans three words after the base part.
            reader.ReadUInt32(node, "_flag", "_flag", "//bit0(_oemid字段存在)， bit1(开启定制互斥)");
            reader.ReadUInt32(node, "_pid", "_pid", "//HMI的PID");
            reader.ReadUInt32(node, "_oemid", "_oemid", "//OEM ID");
        }
    }
} 
