/*
 * Decodes one recipient entry: a flag word, a 64-character email field and a group bitmask.
 */
using System.IO;

namespace FenviDor.Build.Common.Structs
{
	internal class TRecipientInf : StructBase
	{
		public uint _flag;

		public char[] _email;

		public uint[] _groupMask;

		public TRecipientInf()
		{
			_email = new char[64];
			_groupMask = new uint[2];
		}

		public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
		{
			base.GenerateStructNode(reader, node, context);

			reader.ReadUInt32(node, "_flag", "_flag", "//bit0()");
			reader.ReadString(node, 64, "_email", "_email", "//邮件地址");
			// Two 32-bit words give 2 × 32 = 64 group bits, matching the array size set in the
			// constructor.
			reader.ReadUInt32Array(node, 2, "_groupMask", "_groupMask", "//分组（每个位对应一个分组，共支持64组");
		}
	}
}
