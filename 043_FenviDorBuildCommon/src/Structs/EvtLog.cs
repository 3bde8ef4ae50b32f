/*
 * Parses one event-log record: a flag carrying the group (bits 0 to 7) and urgency (bits 8 to 11).
 * It then reads a trigger condition, three EvtAct entries, event text, sound info and an
 * inserted-data table, all found by offsets from the record start. A plain _bottom word sits
 * between them. EvtLogOffsTab supplies a new EvtLog for each entry of an offset table, so one
 * table yields many records.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    public partial class EvtLog : StructBase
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

            // The urgency field uses 0 for high, 1 for medium and 2 for low.
            reader.ReadUInt32(node, "_flag", "_flag", "//bit0~7(组别)\r\n//bit8~11(紧急程度)-(0-高,1-中,2-低)", null, parentId);

            reader.ReadRelativeData(StartReadPosition, node, context, () => new CondCtrl(), "_trig", "触发条件", "->CondCtrl", null, null, parentId, seq++);

            // The three actions, in order, are trigger (which includes playing a sound),
            // acknowledge and recover, stored as _acts[0..2].
            reader.ReadRelativeData(StartReadPosition, node, context, () => new EvtAct(), "_acts[0]", "触发动作(包括播放声音)", "->EvtAct", null, null, parentId, seq++);

            reader.ReadRelativeData(StartReadPosition, node, context, () => new EvtAct(), "_acts[1]", "确认动作", "->EvtAct", null, null, parentId, seq++);

            reader.ReadRelativeData(StartReadPosition, node, context, () => new EvtAct(), "_acts[2]", "恢复动作", "->EvtAct", null, null, parentId, seq++);

            reader.ReadRelativeData(StartReadPosition, node, context, () => new TStr(), "_str", "事件内容", "->TStr", null, null, parentId, seq++);

            reader.ReadRelativeData(StartReadPosition, node, context, () => new SndInf(), "_snd", "触发声音信息", "->SndInf", null, null, parentId, seq++);

            // _bottom is read in place and takes no seq number, so _datInf gets seq 6.
            reader.ReadUInt32(node, "_bottom", "_bottom", null, null, parentId);

            reader.ReadRelativeData(StartReadPosition, node, context, () => new EvtDatInfOffsTab(), "_datInf", "_datInf", "->EvtDatInfOffsTab", "插入的数值信息", null, parentId, seq++);
        }
        #endregion
    }

    public partial class EvtLogOffsTab : ObjectOffsetTab<EvtLog>
    {
        #region impl abstract method
        /// <summary>
        /// The type label shown for entries of this table.
        /// </summary>
        protected override string GetTypeName()
        {
            return "->EvtLog";
        }

        /// <summary>
        /// Each call returns a new instance, so every entry parses into its own EvtLog.
        /// </summary>
        protected override EvtLog CreateObject()
        {
            return new EvtLog();
        }
        #endregion
    }
}
