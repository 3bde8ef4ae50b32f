/*
 * Parses an event-action record: a flag (bit0 print, bit1 mail field present), then a group of
 * operations and mail settings, both found by offsets from the record start. Nested reads capture
 * that start before the flag.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    public partial class EvtAct : StructBase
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

            reader.ReadUInt32(node, "_flag", "_flag", "//bit0(打印)//bit1(_mail字段存在)", null, parentId);

            // The operation group covers bit set, word set, popup window and macro execution.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new OperGrps(), "_ops", "组合操作", "->OperGrps", "组合操作(位设置、字设置、弹窗口、执行宏等)", null, parentId, seq++);

            // The mail entry is read unconditionally, and bit1 of the flag is not consulted here.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new SendMail(), "_mail", "邮件设置", "->SendMail", "邮件设置", null, parentId, seq++);
        }
        #endregion
    }
}
