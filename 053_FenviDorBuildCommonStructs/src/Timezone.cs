/*
 * Writes the base data followed by tz_minuteswes and tz_dsttime as two 32-bit signed integers, in
 * that order.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class Timezone : StructBase
    {
        public int tz_minuteswes;
        public int tz_dsttime;


        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            writer.Write(this.tz_minuteswes);
            writer.Write(this.tz_dsttime);
        }
    }
}
