/*
 * Reads an event counter struct: a print-format word followed by four Var references (current
 * count, total count, clear and communication mask). Each Var is read through ReadRelativeData
 * with consecutive currentId values 0 to 3. EvtCntOffsTab gives ObjectOffsetTab its type name and
 * a new EvtCnt for each entry.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 事件统计功能
    /// </summary>
    public partial class EvtCnt : StructBase
    {

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            int currentId = 0;
            if (string.IsNullOrEmpty(parentId)) //此节点为根节点
            {
                base.GenerateStructNode(reader, node, context, null); //设置类型,大小,名称等
            }
            else
            {
                // A nested struct records where it begins, so the relative reads below use that
                // position as their base.
                this.StartReadPosition = reader.BaseStream.Position;
            }

            reader.ReadUInt32(node, "_exFmt", "打印格式", parentId: parentId);
            // The order of these four reads fixes both the stream layout and the ids 0 to 3.
            // Swapping two of them would swap their ids and misread the data.
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_nowItms", "当前事件数", "->Var", "当前事件数//120111", parentId: parentId, currentId: currentId++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_totalItms", "累计事件数", "->Var", "累计事件数//120111", parentId: parentId, currentId: currentId++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_clear", "清除累计事件数", "->Var", "清除累计事件数//120111", parentId: parentId, currentId: currentId++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_disableCom", "通信屏蔽", "->Var", "通信屏蔽//120111", parentId: parentId, currentId: currentId++);
        }
    }
    
    public partial class EvtCntOffsTab : ObjectOffsetTab<EvtCnt>
    {
        protected override string GetTypeName()
        {
            return "->EvtCnt";
        }
        /// <summary>
        /// Called for each table entry; it returns a new instance every time.
        /// </summary>
        protected override EvtCnt CreateObject()
        {
            return new EvtCnt();
        }
    }
}
