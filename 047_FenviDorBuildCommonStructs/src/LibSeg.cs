/*
 * Reads the library segment as nine library tables, taken by slot index 0 to 8 through
 * ReadAbsoluteData, each given StartReadPosition and a fresh library object. Eight of the nine
 * resulting nodes are stored on GenerateContext, so code run later with the same context can
 * reach, for instance, the register or gallery library; the macro library result is not kept
 * there. The context properties are set as each slot is read, so anything that reads them must run
 * after this method.
 */
using System.IO;
using Torvoto.Serializer;
namespace FenviDor.Build.Common.Structs 
{ 
    /// <summary>
    /// 库段
    /// </summary>
    [StructConvert] 
    internal class LibSeg : StructBase 
    { 
        #region 属性(字段)
        /// <summary>
        /// 寄存器库
        /// </summary>
        public RegPrmLibFrm _libReg;
    
        /// <summary>
        /// 图库
        /// </summary>
        public GLibItmLibFrm _libImg;
    
        /// <summary>
        /// 图片(点阵图)资源库
        /// </summary>
        public PicPrmLibFrm _libPic;
    
        /// <summary>
        /// 矢量字体库
        /// </summary>
        public TtFontPrmLibFrm _libTtf;
    
        /// <summary>
        /// 图片字体库
        /// </summary>
        public PicFontPrmLibFrmEx _libPcf;
    
        /// <summary>
        /// 文本库
        /// </summary>
        public TxtLibItmLibFrm _libTxt;
    
        /// <summary>
        /// 宏指令库
        /// </summary>
        public MacPrmLibFrm _libMac;
    
        /// <summary>
        /// 音频库
        /// </summary>
        public AudPrmLibFrm _libAud;
    
        /// <summary>
        /// 配方库
        /// </summary>
        public RcpPrmLibFrm _libRcp;
        #endregion 
        
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            // The second argument counts 0 through 8 across the nine calls, in the same order in
            // which the fields are declared.
            context.RegisterLibNode = reader.ReadAbsoluteData(StartReadPosition, 0, node, context, new RegPrmLibFrm(), "_libReg", "寄存器库", "->RegPrmLibFrm");
            context.GalleryLibNode = reader.ReadAbsoluteData(StartReadPosition, 1, node, context, new GLibItmLibFrm(), "_libImg", "图库", "->GLibItmLibFrm");
            context.PicLibNode = reader.ReadAbsoluteData(StartReadPosition, 2, node, context, new PicPrmLibFrm(), "_libPic", "图片(点阵图)资源库", "->PicPrmLibFrm");
            context.TtFontLibNode = reader.ReadAbsoluteData(StartReadPosition, 3, node, context, new TtFontPrmLibFrm(), "_libTtf", "矢量字体库", "->TtFontPrmLibFrm");
            context.PicFontLibNode = reader.ReadAbsoluteData(StartReadPosition, 4, node, context, new PicFontPrmLibFrmEx(), "_libPcf", "图片字体库", "->PicFontPrmLibFrmEx");
            context.TextLibNode = reader.ReadAbsoluteData(StartReadPosition, 5, node, context, new TxtLibItmLibFrm(), "_libTxt", "文本库", "->TxtLibItmLibFrm");
            // Slot 6 is read like the others, but its returned node is discarded instead of being
            // stored on the context.
            reader.ReadAbsoluteData(StartReadPosition, 6, node, context, new MacPrmLibFrm(), "_libMac", "宏指令库", "->MacPrmLibFrm");
            context.AudLibNode = reader.ReadAbsoluteData(StartReadPosition, 7, node, context, new AudPrmLibFrm(), "_libAud", "音频库", "->AudPrmLibFrm");
            context.RcpLibNode = reader.ReadAbsoluteData(StartReadPosition, 8, node, context, new RcpPrmLibFrm(), "_libRcp", "配方库", "->RcpPrmLibFrm");
        }
    }
} 
