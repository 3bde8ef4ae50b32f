/*
 * Decodes a pie chart record as a TCmpGroup base, read relatively from StartReadPosition, followed
 * by its own _flag word. The flag gets no explanation text.
 */
using System;
using System.IO;
using FenviDor.Spy.Common.Util;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 3.3.35 饼状图
    /// </summary>
    public partial class TCmpGroupPieChart : StructBase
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
                // This position is taken before anything is consumed and is then handed to the
                // base group read.
                StartReadPosition = reader.BaseStream.Position;
            }

            // The base group always gets id 0, the only child id this record assigns.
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
