/*
 * Serializes a plan entry. A 4-byte flag is written inline, then references to the pause and mode
 * Vars, two PlanTm times, two OperGrps groups and two SndInf sounds. All of these go through one
 * RelativeReferenceWriter and are emitted together by WriteReferences. PlanSeg holds a list of
 * these entries.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class PlanLog : StructBase
    {
        public uint _flag;
        public Var _pause;           // 暂停开关
	    public Var _mode;            // 工作模式
	    public PlanTm _tm1;
	    public PlanTm _tm2;
	    public OperGrps _ops1;
	    public OperGrps _ops2;
	    public SndInf _snd1;
        public SndInf _snd2;

        public override void Write(System.IO.BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var reference = new RelativeReferenceWriter(writer, StartWritePosition);

            writer.Write(_flag);
            reference.AddReference(_pause, context);
            reference.AddReference(_mode, context);
            reference.AddReference(_tm1, context);
            reference.AddReference(_tm2, context);
            reference.AddReference(_ops1, context);
            reference.AddReference(_ops2, context);
            reference.AddReference(_snd1, context);
            reference.AddReference(_snd2, context);
            

            reference.WriteReferences();
        }

    }
}
