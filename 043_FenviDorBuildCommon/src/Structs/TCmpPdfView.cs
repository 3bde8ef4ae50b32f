/*
 * Parses a PDF view component: a flag word, the view rectangle and background brush, then blocks
 * for the path, current page, page count, fit control, zoom, display condition and dynamic
 * graphics. Unlike most components here, it starts with a plain word rather than a block, and the
 * first two blocks are read through ReadBaseData, not relative to StartReadPosition.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    public partial class TCmpPdfView : StructBase
    {

      

        // PDF基础属性











        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            var i = 0;
            // Top-level records use the base implementation; nested records only record the anchor
            // position for the relative reads.
            if (String.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                StartReadPosition = reader.BaseStream.Position;
            }
            // The flag word holds no index, so i is still 0 when _rt is read.
            reader.ReadUInt32(node, "_flag", "_flag", "////bit0~3(文件类型)-(0-PDF,1-图片,2-) //bit4(滚动条浏览) //bit5(划屏浏览)", null, parentId);
            // _rt and _bkGrd take indices 0 and 1 through ReadBaseData, which is given no anchor
            // position.
            reader.ReadBaseData(node, context, () => new Rect(), "_rt", "PDF区域", "->Rect", null, null, parentId, i++);
            reader.ReadBaseData(node, context, () => new TBrush(), "_bkGrd", "背景色", "->TBrush", null, null, parentId, i++);
            // The relative blocks start here at index 2 and run through _dyna at index 8, nine
            // children in all counting _rt and _bkGrd.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(),
                                    "_read", "PDF路径名(160826:保留填零)", "->Var",
                                    "PDF路径名(160826:保留填零)", null, parentId, i++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(),
                                   "_iPage", "当前页号", "->Var",
                                   "当前页号", null, parentId, i++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(),
                                  "_nPages", "总页数", "->Var", "总页数", null, parentId, i++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(),
                                 "_adaptCtrl", "适配控制", "->Var",
                                 "适配控制", null, parentId, i++);
            // Zoom, display condition and dynamic graphics each use their own block type, while
            // the four before them are all Var.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new ZoomCtrl(),
                                "_zoom", "缩放属性", "->ZoomCtrl", "缩放属性", null, parentId, i++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new CondCtrl(),
                                 "_dspCtrl", "显现控制", "->CondCtrl",
                                 "显现控制", null, parentId, i++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new DynaGraphCtrl(),
                                   "_dyna", "动态图形控制", "->DynaGraphCtrl",
                                   "动态图形控制", null, parentId, i++);
        }
    }
}
