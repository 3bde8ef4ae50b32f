/*
 * Reads printer driver parameters as a fixed sequential layout with no referenced children. The
 * fields are flag, hardware, number, work mode, data bits, check bits, baud rate, stop bits, two
 * reserved fields, and a 64-length name.
 */
using FenviDor.Build.Common.Structs;
using System;

namespace FenviDor.Build.Common.Structs
{
    public partial class PrtDrvPrm : StructBase
    {













        public override void GenerateStructNode(System.IO.BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
			if (string.IsNullOrEmpty(parentId))
			{
				base.GenerateStructNode(reader, node, context, null);
			}
			// The numeric fields before _name total 20 bytes: 4 + 2 + 2 + 2 + 1 + 1 + 4 + 1 + 1 +
			// 2.
			reader.ReadUInt32(node, "_flag", "_flag", null, null, parentId);
			reader.ReadUInt16(node, "_hardware", "_hardware", null, parentId);
			reader.ReadUInt16(node, "_no", "_no", null, parentId);
			reader.ReadUInt16(node, "_workMode", "_workMode", null, parentId);
			reader.ReadByte(node, "_dataBits", "_dataBits", null, parentId);
			reader.ReadByte(node, "_checkBits", "_checkBits", null, parentId);
			reader.ReadUInt32(node, "_baud", "_baud", null, null, parentId);
			reader.ReadByte(node, "_stopBits", "_stopBits", null, parentId);
			reader.ReadByte(node, "_res1", "_res1", null, parentId);
			reader.ReadUInt16(node, "_res2", "_res2", null, parentId);
			BinaryReaderExtension.ReadString(reader, node, 64, "_name", "_name", null, parentId);
        }
    }
}
