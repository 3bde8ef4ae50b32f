/*
 * Reads one event action block: a flag stored without an explanation, then relative links to an
 * operation group and a mail setting. EvtLog reads three of these blocks, for trigger,
 * confirmation and recovery.
 */
using FenviDor.Build.Common;
using System.IO;
using WindowsFormsApplication1.Structs.Basic;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 事件触发、确认、结束时的动作对象
    /// </summary>
    class EvtAct:StructBase
    {
        /// <summary>
        /// 标记
        /// </summary>
        public uint _flag;
        /// <summary>
        /// 动作组
        /// </summary>
        public OperGrps _ops;
        /// <summary>
        /// 邮件
        /// </summary>
        public SendMail _mail;


        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadUInt32(node, "_flag", nameof(_flag), "//bit0(打印)//bit1(_mail字段存在)");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new OperGrps(), "_ops", "组合操作", "->OperGrps", "组合操作(位设置、字设置、弹窗口、执行宏等)");
            // _mail is read every time here, whatever bit1 of the flag holds.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new SendMail(), "_mail", "邮件设置", "->SendMail", "邮件设置");
        }
    }
}
