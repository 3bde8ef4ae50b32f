/*
 * Holds text layout parameters and writes them as a 4-byte flag and two 2-byte margins after the
 * base part.
 */
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [System.Serializable]
    public partial class TxtPrm : StructBase
    {
        public uint _flag;
        public ushort _horizMargin;
        public ushort _vertMargin;

        public TxtPrm()
        {
            // Every instance starts with flag value 2, and the factory methods only OR further
            // bits onto it.
            _flag = 2u;
        }

        public static TxtPrm Default()
        {
            TxtPrm txt = new TxtPrm();
            // The resulting flag is 2 | 256 | 4096 = 4354.
            txt._flag |= 256u;
            txt._flag |= 4096u;
            txt._horizMargin = 0;
            txt._vertMargin = 0;
            return txt;
        }

        //默认显示文本左上对齐
        public static TxtPrm DefaultLeftTop()
        {
            TxtPrm txt = new TxtPrm();
            // ORing 0 leaves the flag at its constructor value of 2.
            txt._flag |= 0u;
            txt._flag |= 0u;
            txt._horizMargin = 0;
            txt._vertMargin = 0;

            return txt;
        }

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);
            writer.Write(_flag);
            writer.Write(_horizMargin);
            writer.Write(_vertMargin);
        }
    }
}
