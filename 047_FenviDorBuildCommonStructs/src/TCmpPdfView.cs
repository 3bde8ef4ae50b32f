/*
 * Decodes a PDF view component record from a binary stream into a StructNode tree.
 * GenerateStructNode runs the base step, then reads the flag word and the inline rectangle and
 * brush, then the Var and control members through ReadRelativeData, each given StartReadPosition.
 */
using System.IO;

namespace FenviDor.Build.Common.Structs
{
	internal class TCmpPdfView : StructBase
	{
		public uint _flag;

		public Rect _rt;

		public TBrush _bkGrd;

		public Var _read;

		public Var _iPage;

		public Var _nPages;

		public Var _adaptCtrl;

		public ZoomCtrl _zoom;

		public CondCtrl _dspCtrl;

		public DynaGraphCtrl _dyna;

		public TCmpPdfView()
		{
			_rt = (new Rect());
			_bkGrd = (new TBrush());
			_zoom = (new ZoomCtrl());
			_dspCtrl = (new CondCtrl());
			_dyna = (new DynaGraphCtrl());
		}

		public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
		{
			base.GenerateStructNode(reader, node, context);

			// The read calls consume the stream in sequence, so their order is the record's field
			// layout; moving or dropping one shifts every field after it.
			reader.ReadUInt32(node, "_flag", "_flag", "////bit0~3(文件类型)-(0-PDF,1-图片,2-) //bit4(滚动条浏览) //bit5(划屏浏览)");
			reader.ReadBaseData(node, context, () => new Rect(), "_rt", "PDF区域", "->Rect");
			reader.ReadBaseData(node, context, () => new TBrush(), "_bkGrd", "背景色", "->TBrush");

			// These members are read via ReadRelativeData with StartReadPosition as the reference,
			// unlike the Rect and TBrush read inline above.
			reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_read", "PDF路径名(160826:保留填零)", "->Var", "PDF路径名(160826:保留填零)");
			reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_iPage", "当前页号", "->Var", "当前页号");
			reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_nPages", "总页数", "->Var", "总页数");

			reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_adaptCtrl", "适配控制", "->Var", "适配控制");
			reader.ReadRelativeData(StartReadPosition, node, context, () => new ZoomCtrl(), "_zoom", "缩放属性", "->ZoomCtrl", "缩放属性");
			reader.ReadRelativeData(StartReadPosition, node, context, () => new CondCtrl(), "_dspCtrl", "显现控制", "->CondCtrl", "显现控制");
			reader.ReadRelativeData(StartReadPosition, node, context, () => new DynaGraphCtrl(), "_dyna", "动态图形控制", "->DynaGraphCtrl", "动态图形控制");
		}
	}
}
