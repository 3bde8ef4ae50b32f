/*
 * Reads a 20-byte edit-box record: a flag, three 32-bit counts for total rows, shown rows and
 * characters per row, then a font, alignment parameters and a size read in place. No flag
 * explanation is built; only the raw value and its comment text are attached.
 */
using System.IO;
using FenviDor.Build.Common;
using WindowsFormsApplication1.Structs.Basic;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 编辑框(20字节大小)
    /// </summary>
    class EditInf : StructBase
    {
        public uint _flag;
        /// <summary>
        /// 文本行数(文本按“>”计算行数)
        /// </summary>
        public int _nRows;
        /// <summary>
        /// 显示行数(文本过长时,最大为文本行数)
        /// </summary>
        public int _dspRows;
        /// <summary>
        /// 每行最大显示的字符个数(reserved,保留,设置为0)
        /// </summary>
        public int _rowChs;
        /// <summary>
        /// 字体
        /// </summary>
        public TFont _ft;
        /// <summary>
        /// 水平与垂直量化参数(bit0~2:水平,3~5:垂直-0:Left/Top,1:Centre,2:Right/Bottom)
        /// </summary>
        public TxtPrm _prm;
        /// <summary>
        /// 内部编辑框显示区域的尺寸(仅垂直方向,reserved,保留,设置为0)
        /// </summary>
        public Size _sz;
        
        /// <summary>
        /// The constructor creates the three embedded objects, so a new instance starts with
        /// non-null _ft, _prm and _sz.
        /// </summary>
        public EditInf()
        {
            _ft = new TFont();
            _prm = new TxtPrm();
            _sz = new Size();
        }
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadUInt32(node, "_flag", nameof(_flag), "//bit0()\r\n");
            reader.ReadInt32(node, "_nRows", "总行数", "总行数(数值元件为1)");
            reader.ReadInt32(node, "_dspRows", "显示行数", "显示行数(数值元件为1)");
            reader.ReadInt32(node, "_rowChs", "每行字符数", "每行字符数");
            // These three reads use ReadBaseData, which takes no StartReadPosition, unlike the
            // relative reads used for linked records in the other structs.
            reader.ReadBaseData( node, context, () => new TFont(), "_ft", "显示字体", "->TFont", "显示字体");
            reader.ReadBaseData( node, context, () => new TxtPrm(), "_prm", "对齐属性", "->TxtPrm", "对齐属性");
            reader.ReadBaseData( node, context, () => new Size(), "_sz", "内部编辑框的尺寸", "->Size", "内部编辑框的尺寸");
        }
    }
}
