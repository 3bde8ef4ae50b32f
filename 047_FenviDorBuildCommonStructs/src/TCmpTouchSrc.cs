/*
 * Reads a touch-source component: a flag word, an inline rectangle area, then relative links to
 * the trigger condition, two parameter variables and the dynamic graphic control. The constructor
 * sizes _prms to two, matching the two parameter reads; the first is for swipe and zoom and the
 * second for swipe only.
 */
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    internal class TCmpTouchSrc : StructBase
    {
        public uint _flag;
        public Rect _rt;
        public CondTrig
            _trig;

        public Var[] _prms;

        public DynaGraphCtrl
            _dyna;


        public TCmpTouchSrc()
        {
            _rt = new Rect();
            _prms = new Var[2];
            _dyna = new DynaGraphCtrl();
        }

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadUInt32(node, "_flag", "_flag", "//bit0");
            // The area is read in place with ReadBaseData and no StartReadPosition, unlike the
            // relative links around it.
            reader.ReadBaseData(node, context, () => new Rect(), "_rt", "区域", "->Rect",
                "区域");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new CondTrig(), "_trig", "触发条件",
                "->CondTrig", "触发条件");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_prms[0]", "参数0", "->Var",
                "划动和缩放的第一个参数");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_prms[1]", "参数1", "->Var",
                "划动的第二个参数");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new DynaGraphCtrl(), "_dyna", "动态图形",
                "->DynaGraphCtrl", "动态图形");
        }
    }
}
