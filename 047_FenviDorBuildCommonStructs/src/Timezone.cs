/*
 * Decodes a timezone record of two signed 32-bit integers, read in declaration order into the
 * node.
 */
using System.IO;

namespace FenviDor.Build.Common.Structs
{
	internal class Timezone : StructBase
	{
		public int tz_minuteswes;

		public int tz_dsttime;

		public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
		{
			base.GenerateStructNode(reader, node, context);

			// Signed reads keep negative values intact: a stored 0xFFFFFFFF reads as -1 rather
			// than 4294967295.
			reader.ReadInt32(node, "tz_minuteswes", "tz_minuteswes", "//和greenwich 时间差了多少分钟");
			reader.ReadInt32(node, "tz_dsttime", "tz_dsttime", "//type of DST correction");
		}
	}
}
