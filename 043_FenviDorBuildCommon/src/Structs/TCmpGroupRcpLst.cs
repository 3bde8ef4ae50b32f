/*
 * Decodes a recipe detail table record. It has the same layout as the pie chart: a TCmpGroup base
 * read relatively, then a _flag word with an empty explanation.
 */
using System;
using System.IO;
using FenviDor.Spy.Common.Util;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 3.3.34 配方明细表
    /// </summary>
    public partial class TCmpGroupRcpLst : StructBase
    {
        #region 结构体

        
        #endregion

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            if (String.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                // For nested reads the start position is captured here so that the base group
                // resolves from this record's start.
                StartReadPosition = reader.BaseStream.Position;
            }

            // The id is fixed at 0; no counter is needed because this is the only sub-record.
            reader.ReadRelativeData<TCmpGroup>(
                StartReadPosition, node, context,
                () => new TCmpGroup(),
                "_base", "组合元件", "->TCmpGroup", null, null,
                parentId, 0);
            reader.ReadUInt32(
                node,
                "_flag",
                "_flag",
                "",
                parentId: parentId);
        }
    }
}
