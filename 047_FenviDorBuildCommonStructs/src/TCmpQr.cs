/*
 * Decodes a QR code component: a closed-graph base, a flag word, a signed error-correction level,
 * a trigger condition and the read address, in that stream order.
 */
using System.IO;

namespace FenviDor.Build.Common.Structs
{
	internal class TCmpQr : StructBase
	{
		public TCloseGraph _graph;

		public uint _qrFlg;

		public int _level;

		public CondTrig _trig;

		public Var _read;

		public TCmpQr()
		{
			_graph = new TCloseGraph();
			_trig = (new CondTrig());
			_read = (new Var());
		}

		public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
		{
			base.GenerateStructNode(reader, node, context);

			reader.ReadRelativeData(StartReadPosition, node, context, () => new TCloseGraph(), "_graph", "封闭图形", "->TCloseGraph", "封闭图形");
			reader.ReadUInt32(node, "_qrFlg", "_qrFlg", "//bit2(字节交换) //bit3(Unicode)");
			// Read as a signed Int32 and passed through unchanged; the value is not clamped to the
			// 0 to 3 range named in its description.
			reader.ReadInt32(node, "_level", "_level", "//纠错级别（范围0~3，0表示L，1表示M，2表示Q，3表示H）");
			reader.ReadRelativeData(StartReadPosition, node, context, () => new CondTrig(), "_trig", "触发条件", "->CondTrig", "触发条件");
			reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_read", "读地址(数据类型为无类型)", "->Var", "读地址(数据类型为无类型)");
		}
	}
}
