/*
 * Reads a time zone as two signed 32-bit values, a minute offset from Greenwich and a
 * daylight-saving correction type.
 */
using System;
using System.IO;
namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 时区结构
    /// </summary>
    public partial class Timezone:StructBase
    {
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            if (String.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
             // The offset is signed, so zones on either side of Greenwich can be stored; it is
             // read before the DST field.
             reader.ReadInt32(node, "tz_minuteswes", "tz_minuteswes","//和greenwich 时间差了多少分钟", parentId);
           reader.ReadInt32(node, "tz_dsttime", "tz_dsttime", "//type of DST correction", parentId);
        }
    }
}
