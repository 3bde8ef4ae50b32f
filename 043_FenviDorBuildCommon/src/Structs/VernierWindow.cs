/*
 * Reads a cursor info window: a flag, an area and the row spacing are read in place. Two font
 * groups, a time name, a list column table and table properties follow through relative reads.
 * Each font group is read by a lambda passed to ReadRelativeData, which reads one TFont per
 * language into the child node t. The shared currentId counter is advanced both in the direct
 * calls and inside those lambdas. Child ids therefore depend on the exact order in which the reads
 * run.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    public partial class VernierWindow : StructBase
    {



        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            int currentId = 0;

            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
                node.Description = "游标信息窗口";
            }
            else
            {
                this.StartReadPosition = reader.BaseStream.Position;
            }

            reader.ReadUInt32(node, "_flag", "_flag", "", parentId: parentId);
            reader.ReadBaseData(node, context, () => new Rect(), "_rt", "区域", "->Rect", parentId: parentId, currentId: currentId++);
            reader.ReadUInt32(node, "_rowSpace", "行间距", "行间距", parentId: parentId);

            reader.ReadRelativeData(this.StartReadPosition, node, context, t =>
            {
                // The group id is built from parentId and the next currentId with the "{0}.{1}"
                // format. Its fonts are numbered 0 to LanguageCount-1 under it. With a
                // LanguageCount of 0, no font is read.
                var str = FenviDor.Spy.Common.Util.CommonUtil.GenerateNewParentId(parentId, currentId++, "{0}.{1}");
                for (int i = 0; i < context.LanguageCount; i++)
                {
                    reader.ReadBaseData(t, context, () => new TFont(), "标题字体" + i, "标题字体" + i, "->TFont", parentId: str, currentId: i);
                }
            }, "_font1", "TFont1", "->TFont", parentId: parentId);

            reader.ReadRelativeData(this.StartReadPosition, node, context, t =>
            {
                var str = FenviDor.Spy.Common.Util.CommonUtil.GenerateNewParentId(parentId, currentId++, "{0}.{1}");

                for (int i = 0; i < context.LanguageCount; i++)
                {
                    reader.ReadBaseData(t, context, () => new TFont(), "列表字体" + i, "列表字体" + i, "->TFont", parentId: str, currentId: i);
                }
            }, "_font2", "TFont2", "->TFont", parentId: parentId);
            // If both font lambdas ran during their calls, _rt took 0 and the font groups took 1
            // and 2, so _timeName gets 3.
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new TStr(), "_timeName", "时间名称", "->TStr", "时间名称", parentId: parentId, currentId: currentId++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new ListItmInfOffsTab(), "_title", "列表栏", "->ListItmInfOffsTab", "列表栏(将勾选的项目依次填入)", parentId: parentId, currentId: currentId++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new ListTableInf(), "_tab", "表格属性", "->ListTableInf", "表格属性", parentId: parentId, currentId: currentId++);
        }
    }
}
