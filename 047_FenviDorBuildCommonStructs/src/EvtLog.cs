/*
 * Reads one event log entry. It reads a group/urgency flag, a relative CondCtrl trigger, three
 * EvtAct links for trigger, confirmation and recovery, the event text and the trigger sound. It
 * then reads a 32-bit _bottom value and a relative offset table of inserted data. EvtLogOffsTab
 * uses this class as its element type.
 */
using FenviDor.Build.Common;
using System.IO;
using WindowsFormsApplication1.Structs.Basic;

namespace FenviDor.Build.Common.Structs
{
    class EvtLog : StructBase
    {
        /// <summary>
        /// 事件组别(事件查询)
        /// </summary>
        public uint _flag;
        /// <summary>
        /// 触发条件
        /// </summary>
        public CondCtrl _trig;
        /// <summary>
        /// 触发时、确认和恢复动作组 _actGrps[MaxState]
        /// </summary>
        public EvtAct[] _acts;
        /// <summary>
        /// 事件内容字符串(显示区)
        /// </summary>
        public TStr _str;
        /// <summary>
        /// 触发声音
        /// </summary>
        public SndInf Snd { get; set; }
        /// <summary>
        /// 数据 _data[4]
        /// </summary>
        public EvtDatInfOffsTab _datInf;

        public EvtLog()
        {
            // The three action slots match the three _acts reads below; the slots stay null, as do
            // _trig, _str and Snd.
            _acts = new EvtAct[3];
            _datInf=new EvtDatInfOffsTab();
        }
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadUInt32(node, "_flag", nameof(_flag), "//bit0~7(组别)\r\n//bit8~11(紧急程度)-(0-高,1-中,2-低)");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new CondCtrl(), "_trig", "触发条件", "->CondCtrl");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new EvtAct(), "_acts[0]", "触发动作(包括播放声音)", "->EvtAct");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new EvtAct(), "_acts[1]", "确认动作", "->EvtAct");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new EvtAct(), "_acts[2]", "恢复动作", "->EvtAct");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TStr(), "_str", "事件内容", "->TStr");
            // The sound is recorded under the name "_snd", although the member is the Snd
            // property.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new SndInf(), "_snd", "触发声音信息", "->SndInf");
            // _bottom is read between the sound link and the data table, so its place in the
            // record is set by this call order, not by where the field is declared.
            reader.ReadUInt32(node, "_bottom", nameof(_bottom));
            reader.ReadRelativeData(StartReadPosition, node, context, () => new EvtDatInfOffsTab(), "_datInf", nameof(_datInf),"->EvtDatInfOffsTab","插入的数值信息");
        }

        public uint _bottom;
    }
}
