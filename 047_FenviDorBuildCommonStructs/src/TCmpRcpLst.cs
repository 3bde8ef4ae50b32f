/*
 * Decodes a recipe list component record: a list base, flags and recipe library ID, a selection
 * brush, a channel title table, two keyboards, a CSV import file, operation settings, two
 * notification groups and an enable condition. Array members are read element by element, each
 * under an indexed node name.
 */
using System.IO;

namespace FenviDor.Build.Common.Structs
{
	internal class TCmpRcpLst : StructBase
	{
		public TCmpList _lst;

		public uint _rcpFlg;

		public uint _id;

		public TBrush _brh;

		public LstChnPrmOffsTab _title;

		public KeyBdCtr[] _key;

		public InputFile _csvFile;

		public OperPrm _operPrm;

		public OperGrps[] _notify;

		public CondCtrl _enbCtrl;

		public TCmpRcpLst()
		{
			// Both arrays have exactly two slots to match the two element reads per array in
			// GenerateStructNode; changing one count requires changing the other.
			_key = new KeyBdCtr[2];
			_notify = new OperGrps[2];
		}

		public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
		{
			base.GenerateStructNode(reader, node, context);

			reader.ReadRelativeData(StartReadPosition, node, context, () => new TCmpList(), "_lst", "列表基础数据", "->TCmpList", "列表基础数据");
			reader.ReadUInt32(node, "_rcpFlg", "_rcpFlg", "//bit0()\r\n");
			reader.ReadUInt32(node, "_id", "配方库ID", "配方库ID");
			reader.ReadBaseData(node, context, () => new TBrush(), "_brh", "选中颜色", "->TBrush");

			reader.ReadRelativeData(StartReadPosition, node, context, () => new LstChnPrmOffsTab(), "_title", "通道信息", "->LstChnPrmOffsTab", "通道信息");
			// The indexed names such as "_key[0]" and "_key[1]" keep the two sibling nodes of the
			// same type distinct in the tree.
			reader.ReadRelativeData(StartReadPosition, node, context, () => new KeyBdCtr(), "_key[0]", "数值键盘", "->KeyBdCtr", "数值键盘");
			reader.ReadRelativeData(StartReadPosition, node, context, () => new KeyBdCtr(), "_key[1]", "字符键盘", "->KeyBdCtr", "字符键盘");
			reader.ReadRelativeData(StartReadPosition, node, context, () => new InputFile(), "_csvFile", "导入CSV文件", "->InputFile", "导入CSV文件");
			reader.ReadRelativeData(StartReadPosition, node, context, () => new OperPrm(), "_operPrm", "操作属性", "->OperPrm", "操作属性");
			reader.ReadRelativeData(StartReadPosition, node, context, () => new OperGrps(), "_notify[0]", "操作前通知", "->OperGrps", "操作前通知");
			reader.ReadRelativeData(StartReadPosition, node, context, () => new OperGrps(), "_notify[1]", "操作后通知", "->OperGrps", "操作后通知");
			reader.ReadRelativeData(StartReadPosition, node, context, () => new CondCtrl(), "_enbCtrl", "使能控制", "->CondCtrl", "使能控制");
		}
	}
}
