/*
 * Reads the library segment, a table of nine absolute-offset entries with indexes 0 to 8, each
 * resolved from StartReadPosition into its library frame. Eight of the resulting nodes are stored
 * on the shared GenerateContext; the macro library at index 6 is read but not kept. A nested read
 * first records the current stream position as the base and tags each entry with parentId "l".
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public partial class LibSeg : StructBase
    {
        /// <summary>
        /// 寄存器库
        /// </summary>
        /// <summary>
        /// 图库
        /// </summary>

        /// <summary>
        /// 图片(点阵图)资源库
        /// </summary>
        /// <summary>
        /// 矢量字体库
        /// </summary>
        /// <summary>
        /// 图片字体库
        /// </summary>

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            // Nested reads set StartReadPosition here because every entry below is located from
            // it.
            if (string.IsNullOrEmpty(parentId))
                base.GenerateStructNode(reader, node, context, null);
            else
                StartReadPosition = reader.BaseStream.Position;

            // The second argument is the entry's slot in the table; reordering or renumbering
            // would bind a library to the wrong offset, for example slot 3 must stay the vector
            // font library.
            context.RegisterLibNode = reader.ReadAbsoluteData(StartReadPosition, 0, node, context, new RegPrmLibFrm(), "_libReg", "寄存器库", "->RegPrmLibFrm", parentId: string.IsNullOrEmpty(parentId) ? null : "l");
            context.GalleryLibNode = reader.ReadAbsoluteData(StartReadPosition, 1, node, context, new GLibItmLibFrm(), "_libImg", "图库", "->GLibItmLibFrm", parentId: string.IsNullOrEmpty(parentId) ? null : "l");
            context.PicLibNode = reader.ReadAbsoluteData(StartReadPosition, 2, node, context, new PicPrmLibFrm(), "_libPic", "图片(点阵图)资源库", "->PicPrmLibFrm", parentId: string.IsNullOrEmpty(parentId) ? null : "l");
            context.TtFontLibNode = reader.ReadAbsoluteData(StartReadPosition, 3, node, context, new TtFontPrmLibFrm(), "_libTtf", "矢量字体库", "->TtFontPrmLibFrm", parentId: string.IsNullOrEmpty(parentId) ? null : "l");
            context.PicFontLibNode = reader.ReadAbsoluteData(StartReadPosition, 4, node, context, new PicFontPrmLibFrmEx(), "_libPcf", "图片字体库", "->PicFontPrmLibFrmEx", parentId: string.IsNullOrEmpty(parentId) ? null : "l");
            context.TextLibNode = reader.ReadAbsoluteData(StartReadPosition, 5, node, context, new TxtLibItmLibFrm(), "_libTxt", "文本库", "->TxtLibItmLibFrm", parentId: string.IsNullOrEmpty(parentId) ? null : "l");
            // Index 6, the macro library, adds its node to the tree but leaves no reference on the
            // context.
            reader.ReadAbsoluteData(StartReadPosition, 6, node, context, new MacPrmLibFrm(), "_libMac", "宏指令库", "->MacPrmLibFrm", parentId: string.IsNullOrEmpty(parentId) ? null : "l");
            context.AudLibNode = reader.ReadAbsoluteData(StartReadPosition, 7, node, context, new AudPrmLibFrm(), "_libAud", "音频库", "->AudPrmLibFrm", parentId: string.IsNullOrEmpty(parentId) ? null : "l");
            context.RcpLibNode = reader.ReadAbsoluteData(StartReadPosition, 8, node, context, new RcpPrmLibFrm(), "_libRcp", "配方库", "->RcpPrmLibFrm", parentId: string.IsNullOrEmpty(parentId) ? null : "l");
        }
    }
}
