/*
 * Parses an event-status record: a flag, a status description found by an offset from the record
 * start, and a fill brush embedded in place. Nested reads capture the start position before the
 * flag.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    public partial class EvtStatusInf : StructBase
    {




        #region impl IStructBase
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            int seq = 0;
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                StartReadPosition = reader.BaseStream.Position;
            }

            reader.ReadUInt32(node, "_flag", "_flag", "//bit0()\r\n", null, parentId);

            reader.ReadRelativeData(StartReadPosition, node, context, () => new TStr(), "_str", "状态描述", "->TStr", "状态描述", null, parentId, seq++);

            // The brush uses ReadBaseData, not a relative read, but it still takes the next seq
            // number (1).
            reader.ReadBaseData(node, context, () => new TBrush(), "_brh", "颜色填充", "->TBrush", "颜色填充", null, parentId, seq++);
        }
        #endregion
    }
}
