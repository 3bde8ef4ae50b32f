/*
 * Decodes a pipe component record: a closed-graph base, flow-block flags and dimensions, border
 * and shadow styling, then the read address and the flow start/stop condition. Each read call
 * appends a child field to the node in stream order, and each scalar's width is fixed by the read
 * method used.
 */
using System.IO;

namespace FenviDor.Build.Common.Structs
{
	internal class TCmpPipe : StructBase
	{
		public TCloseGraph _graph;

		public uint _pipeFlg;

		public Size _szFlow;

		public ushort _lenFlow;

		public ushort _spaceFlow;

		public ushort _diameter;

		public ushort _frmWid;

		public uint _frmColor;

		public uint _gId;

		public TShadow _shd;

		public Var _read;

		public CondCtrl _flowCtrl;

		public TCmpPipe()
		{
			_graph = (new TCloseGraph());
			_szFlow = (new Size());
			_shd = (new TShadow());
			_read = (new Var());
		}

		public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
		{
			base.GenerateStructNode(reader, node, context);

			reader.ReadRelativeData(StartReadPosition, node, context, () => new TCloseGraph(), "_graph", "封闭图形", "->TCloseGraph", "封闭图形");
			// Field widths matter: _pipeFlg takes 32 bits, and the four sizes after _szFlow take
			// 16 bits each, so together those four take 8 bytes.
			reader.ReadUInt32(node, "_pipeFlg", "_pipeFlg", "//bit0~3(流动方向)-(0-向上,1-向下,2-向左,3-向右)，bit8~15(流动步长)");
			reader.ReadBaseData(node, context, () => new Size(), "_szFlow", "单位流动块尺寸(宽和高)", "->Size", "单位流动块尺寸(宽和高)");
			reader.ReadUInt16(node, "_lenFlow", "_lenFlow", "//单位流动块尺寸(宽和高)");
			reader.ReadUInt16(node, "_spaceFlow", "_spaceFlow", "//流动块间距");
			reader.ReadUInt16(node, "_diameter", "_diameter", "//管道直径，即背景图高度(水平方向)或宽度(垂直方向)");
			reader.ReadUInt16(node, "_frmWid", "_frmWid", "//边框宽度，即管壁厚度");
			reader.ReadUInt32(node, "_frmColor", "_frmColor", "//边框颜色");
			reader.ReadUInt32(node, "_gId", "_gId", "//流动块图库ID号");
			reader.ReadBaseData(node, context, () => new TShadow(), "_shd", "流动块阴影", "->TShadow", "流动块阴影");

			// Var and CondCtrl come last via ReadRelativeData with StartReadPosition; the Size and
			// TShadow above are read inline.
			reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_read", "读地址(数据类型为无类型)", "->Var", "读地址(数据类型为无类型)");
			reader.ReadRelativeData(StartReadPosition, node, context, () => new CondCtrl(), "_flowCtrl", "流动启停的控制条件", "->CondCtrl", "流动启停的控制条件");
		}
	}
}
