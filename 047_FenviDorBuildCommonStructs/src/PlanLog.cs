/*
 * Decodes one scheduled plan: a flag where bit 0 enables the plan and bits 1 and 2 run the start
 * or end operation at power-on. Eight relative references follow in fixed order: enable control,
 * mode variable, start and end times, start and end operation groups, and start and end sounds.
 * The operation groups lead through OperGrps and OperOffsTab to Oper entries, so a plan's actions
 * are decoded with the same layout as any other operation.
 */
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    partial class PlanLog : StructBase
    {

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadUInt32(node, "_flag", "_flag", "bit0(ON表示启用)\r\n//bit1(电源开启时执行开始操作)\r\n//bit2(电源开启时执行结束操作)",
                              null);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_pause", "使能控制", "->Var");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_mode", "变量模式", "->Var");

            reader.ReadRelativeData(StartReadPosition, node, context, () => new PlanTm(), "_tm1", "开始时间", "->PlanTm");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new PlanTm(), "_tm2", "结束时间", "->PlanTm");

            reader.ReadRelativeData(StartReadPosition, node, context, () => new OperGrps(), "_ops1", "开始的组合操作",
                                    "->OperGrps", "开始的组合操作(位设置、字设置、弹窗口、执行宏等)");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new OperGrps(), "_ops2", "结束的操作",
                                    "->OperGrps", "结束的操作(位设置、字设置、弹窗口、执行宏等)");

            reader.ReadRelativeData(StartReadPosition, node, context, () => new SndInf(), "_snd1", "开始的声音",
                                    "->SndInf", "开始的声音信息");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new SndInf(), "_snd2", "结束的声音",
                                    "->SndInf", "结束的声音信息");
        }
    }
}
