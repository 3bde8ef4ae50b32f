/*
 * Describes the list block that the event, file and log lists read as _lst. GenerateStructNode
 * reads the fields in stored order. These are a 32-bit flag decoded into text, the area,
 * scroll-bar width, row and column spacing, and two font groups with one font per language. A run
 * of relative blocks follows for scrolling, time format, columns, table, search, display control
 * and several register variables. ExplanFlag and ExplanOutType are static and write into one
 * StringBuilder, which becomes the flag's explanation.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using FenviDor.Build.Common.Interfaces;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 基本列表对象
    /// </summary>
    internal class TCmpList : StructBase
    {
        /// <summary>
        /// 共用标志
        /// </summary>
        public uint _flag;

        /// <summary>
        /// 区域
        /// </summary>
        public Rect _rt;

        /// <summary>
        /// 滚动条宽度
        /// </summary>
        public uint _brwsWd;

        /// <summary>
        /// 行间距
        /// </summary>
        public uint _rowSpace;
        public uint _colSpace;
        /// <summary>
        /// Title and column fonts; in the stored data each group has one font per language, as read
        /// below.
        /// </summary>
        public IList<TFont> TitleFonts { get; private set; }
        public IList<TFont> ColumnFonts { get; private set; }
        public ScrollInf _inf;
        public TimeFmt _time;
        public ListItmInfOffsTab _title;
        public ListTableInf _tab;
        public SerchCtrl _sch;
        public CondCtrl _dspCtrl;
        public Var _pause;
        public Db2Csv _loadCsv;
        public Var _brws;
        public Var _hideCol;
        public DynaGraphCtrl _dyna;
        public Var _autoRecoverTm;
        public ListPrint _prt;
        public Var _sort;

        public TCmpList()
        {
            _rt = new Rect();
            TitleFonts = new List<TFont>();
            ColumnFonts = new List<TFont>();
        }

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            node.Description =
                "【注1】_fts类型由TFont[2]改为TFont(*[2])[N]，_fts[0](类型为TFont(*)[N])对应标题字体，_fts [1]对应列表字体，以支持多语种。N为语种数。";
            ExplanFlag(reader.ReadUInt32(node, "_flag", "_flag",
                "//bit4(滚动条浏览)\r\n" +
                "//bit5(划屏浏览)\r\n" +
                "//bit6(显示标题栏)\r\n" +
                "//bit11(升降序)-(0-升序,1-降序)\r\n" +
                "//bit16~17(内容超出表格)-(0-截断,1-滚动,)\r\n" +
                "//bit18(使用暂停)默认为ON\r\n"
                ));
            reader.ReadBaseData(node, context, () => new Rect(), "_rt", "区域", "->Rect", "区域");
            reader.ReadUInt32(node, "_brwsWd", "滚动条宽度", "滚动条宽度");
            reader.ReadUInt32(node, "_rowSpace", "行间距", "行间距");
            reader.ReadUInt32(node, "_colSpace", "列间距", "列间距");
            // The first font group holds the title fonts. The loop reads context.LanguageCount
            // fonts in a row, so two languages give two title fonts and a count of zero leaves the
            // group empty.
            reader.ReadRelativeData(StartReadPosition, node, context, t =>
            {
                for (var i = 0; i < context.LanguageCount; i++)
                {
                    reader.ReadBaseData(t, context, () => new TFont(), "标题字体", "标题字体", "->TFont");
                }
            }, "_font", "TFont", "->TFont");
            // The second group holds the list (column) fonts and is read with the same
            // per-language count as the title group.
            reader.ReadRelativeData(StartReadPosition, node, context, t =>
            {
                for (var i = 0; i < context.LanguageCount; i++)
                {
                    reader.ReadBaseData(t, context, () => new TFont(), "列表字体", "列表字体", "->TFont");
                }
            }, "_font", "TFont", "->TFont");
            // From here on every field is a relative block, and each read continues from the
            // reader's current position, so the order of these calls follows the stored layout.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new ScrollInf(), "_inf", "滚动", "->ScrollInf", "滚动(走马灯滚动或显示内容超出表格滚动)");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TimeFmt(), "_time", "日期时间格式", "->TimeFmt", "日期时间格式");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new ListItmInfOffsTab(), "_title", "列表栏", "->ListItmInfOffsTab", "列表栏(将勾选的项目依次填入)");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new ListTableInf(), "_tab", "表格属性", "->ListTableInf", "表格属性");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new SerchCtrl(), "_sch", "查询功能", "->SerchCtrl", "查询功能");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new CondCtrl(), "_dspCtrl", "显现控制", "->CondCtrl", "显现控制");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_pause", "暂停刷新", "->Var", "暂停刷新");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Db2Csv(), "_loadCsv", "导出到CSV", "->Db2Csv", "导出到CSV");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_brws", "浏览寄存器", "->Var", "浏览寄存器");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_hideCol", "列隐藏寄存器", "->Var", "列隐藏寄存器");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new DynaGraphCtrl(), "_dyna", "动态图形控制", "->DynaGraphCtrl", "动态图形控制");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_autoRecoverTm", "浏览后自动恢复时间(秒)", "->Var", "浏览后自动恢复时间(秒)");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new ListPrint(), "_prt", "列表打印", "->ListPrint", "列表打印");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_sort", "动态排序寄存器", "->Var", "动态排序寄存器");
        }

        /// <summary>
        /// Tests each single bit and reports it as ON or OFF, one line per bit, so the text has the
        /// same shape for any value; bits not checked here are ignored. For example, 0x00810050
        /// shows bits 4 and 6 ON, overflow mode 1 (scroll) and bit 23 ON, with the rest OFF or
        /// ascending.
        /// </summary>
        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var flag = fieldItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());

            // Shift binds tighter than &, so (flag >> 4) & 1 isolates a single bit before it is
            // compared with 1.
            if ((flag >> 4 & 1) == 1)//bit4(滚动条浏览)
                sb.AppendLine("bit4(滚动条浏览):ON");
            else
                sb.AppendLine("bit4(滚动条浏览):OFF");

            if ((flag >> 5 & 1) == 1)//bit5(划屏浏览)
                sb.AppendLine("bit5(划屏浏览):ON");
            else
                sb.AppendLine("bit5(划屏浏览):OFF");

            if ((flag >> 6 & 1) == 1)//bit6(显示标题栏)
                sb.AppendLine("bit6(显示标题栏):ON");
            else
                sb.AppendLine("bit6bit18(显示标题栏):OFF");

            if ((flag >> 11 & 1) == 1)//bit11(升降序)
                sb.AppendLine("bit11(升降序):1-降序");
            else
                sb.AppendLine("bit11(升降序)::0-升序");

            // Called between bit 11 and bit 18 so the lines stay in bit order.
            ExplanOutType(sb, flag);
            if ((flag >> 18 & 1) == 1)//bit18(使用暂停)默认为ON
                sb.AppendLine("bit18(使用暂停):1-ON");
            else
                sb.AppendLine("bit18(使用暂停):0-OFF");

            // Bits 21, 23 and 24 are not listed in the hint text given to ReadUInt32, but they are
            // decoded here.
            if ((flag >> 21 & 1) == 1)//bit21(浏览后自动恢复)
                sb.AppendLine("bit21(浏览后自动恢复):1-ON");
            else
                sb.AppendLine("bit21(浏览后自动恢复):0-OFF");

            // Per its label, bit 23 marks whether the _prt print block is in use.
            if ((flag >> 23 & 1) == 1)//bit23(列表打印)
                sb.AppendLine("bit23(列表打印_prt字段有效):1-ON");
            else
                sb.AppendLine("bit23(列表打印_prt字段有效):0-OFF");

            if ((flag >> 24 & 1) == 1)//bit24(IsLangTitleUsed)
                sb.AppendLine("bit24(语种无关):1-ON");
            else
                sb.AppendLine("bit24(语种无关):0-OFF");

            fieldItem.Explanation = sb.ToString();
        }

        /// <summary>
        /// Two bits give 0-3: 0 truncates and 1 scrolls, while 2 and 3 are reported as abnormal
        /// data with their value. For example, flag 0x00020000 gives 2.
        /// </summary>
        private static void ExplanOutType(StringBuilder sb, uint flag)
        {
            //bit16~17(内容超出表格)-(0-截断,1-滚动,)
            var outType = flag >> 16 & 3;
            switch (outType)
            {
                case 0:
                    sb.AppendLine("bit16~17(内容超出表格):0-截断");
                    break;
                case 1:
                    sb.AppendLine("bit16~17(内容超出表格):1-滚动");
                    break;
                default:
                    sb.AppendLine("bit16~17(内容超出表格)数据异常:" + outType);
                    break;
            }
        }
    }
}
