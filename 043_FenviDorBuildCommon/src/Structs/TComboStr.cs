/*
 * Decodes a combo string component record: flag and count words inline, then a relative string
 * table, a Var index and a relative discrete ID table. Both tables are read through callbacks that
 * add their elements under a newly generated parent id.
 */
using System;
using System.IO;
using FenviDor.Spy.Common.Util;

namespace FenviDor.Build.Common.Structs
{
    public partial class TComboStr : StructBase
    {

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            int currentId = 0;
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                this.StartReadPosition = reader.BaseStream.Position; //此时起始值为当前字段起始偏移位置
            }

            reader.ReadUInt32(node, "_flag", "_flag", null, null, parentId);
            var strCount = reader.ReadUInt32(node, "_n", "状态数", null, null, parentId);
            // currentId is incremented inside the callback, so the ids of _iStr and _ids depend on
            // whether ReadRelativeData invokes it. If both callbacks run, _strs uses 0, _iStr 1
            // and _ids 2.
            reader.ReadRelativeData(this.StartReadPosition, node, context, t =>
            {
                string currentParentId = CommonUtil.GenerateNewParentId(parentId, currentId++, "{0}.{1}");
                // The loop runs only for i = 0, so exactly one entry, _strs[0], is read here.
                for (int i = 0; i < 1; i++)
                {
#pragma warning disable 618
                    reader.ReadUInt32(t, "_strs[" + i + "]", "字符串表", null, null, currentParentId);
#pragma warning restore 618
                }
            }, "_strs", "字符串表", "->UInt32[]", "字符串表", null, parentId);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_iStr", "表索引", "->Var", "表索引", null, parentId, currentId++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, t =>
            {
                string currentParentId = CommonUtil.GenerateNewParentId(parentId, currentId++, "{0}.{1}");
                for (int i = 0; i < 1; i++)
                {
#pragma warning disable 618
                    reader.ReadUInt32(t, "_ids[" + i + "]", "离散ID表", null, null, currentParentId);
#pragma warning restore 618
                }
            }, "_ids", "离散ID表", "->UInt32[]", "离散ID表", null, parentId);

        }


    }
}
