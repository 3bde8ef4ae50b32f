/*
 * Parses the global HMI parameters: three 32-bit words read in order, namely a flag, the HMI PID
 * and the OEM ID. Base setup runs first at top level.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    public partial class GlobHmiPrm : StructBase
    {



        #region impl IStructBase
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }

            // Bit0 says whether the OEM ID field is present, and bit1 turns on custom mutual
            // exclusion.
            reader.ReadUInt32(node, "_flag", "_flag", "//bit0(_oemid字段存在)， bit1(开启定制互斥)", null, parentId);
            reader.ReadUInt32(node, "_pid", "_pid", "//HMI的PID", null, parentId);
            // _oemid is read regardless of bit0, so these three reads always consume 12 bytes.
            reader.ReadUInt32(node, "_oemid", "_oemid", "//OEM ID", null, parentId);
        }
        #endregion
    }
}
