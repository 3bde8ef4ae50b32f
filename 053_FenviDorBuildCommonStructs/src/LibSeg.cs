/*
 * Writes the library segment. After base.Write, the stream is moved a fixed distance past the
 * record start. Each of the nine library frames is then handed to WriteAbsoluteData with the
 * record start and its own slot index, 0 to 8, in a fixed order. No relative-reference writer is
 * used here.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class LibSeg : StructBase
    {
        /// <summary>
        /// 内部寄存器存储数据区
        /// </summary>
        public RegPrmLibFrm _libReg;

        /// <summary>
        /// 自定义绘图库图形数据区
        /// </summary>
        public GLibItmLibFrm _libImg;

        /// <summary>
        /// 图库图形数据区
        /// </summary>
        public PicPrmLibFrm _libPic;

        /// <summary>
        /// TrueType 字体参数数据区
        /// </summary>
        public TtFontPrmLibFrm _libTtf;

        /// <summary>
        /// 位图字体参数数据区
        /// </summary>
        public PicFontPrmLibFrmEx _libPcf;

        /// <summary>
        /// 文本列表数据存储区
        /// </summary>
        public TxtLibItmLibFrm _libTxt;

        /// <summary>
        /// 宏存储区
        /// </summary>
        public MacPrmLibFrm _libMac;

        /// <summary>
        /// 音频存储区
        /// </summary>
        public AudPrmLibFrm _libAud;

        /// <summary>
        /// 配方存储区
        /// </summary>
        public RcpPrmLibFrm _libRcp;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            // The libraries are written starting 36 bytes past StartWritePosition. Each call below
            // pairs one frame with one slot index, so changing the order or the indices changes
            // which slot each library lands in.
            writer.BaseStream.Position = StartWritePosition + 36;

            writer.WriteAbsoluteData(_libReg, StartWritePosition, 0, context);
            writer.WriteAbsoluteData(_libImg, StartWritePosition, 1, context);
            writer.WriteAbsoluteData(_libPic, StartWritePosition, 2, context);
            writer.WriteAbsoluteData(_libTtf, StartWritePosition, 3, context);
            writer.WriteAbsoluteData(_libPcf, StartWritePosition, 4, context);
            writer.WriteAbsoluteData(_libTxt, StartWritePosition, 5, context);
            writer.WriteAbsoluteData(_libMac, StartWritePosition, 6, context);
            writer.WriteAbsoluteData(_libAud, StartWritePosition, 7, context);
            writer.WriteAbsoluteData(_libRcp, StartWritePosition, 8, context);
        }
    }
}
