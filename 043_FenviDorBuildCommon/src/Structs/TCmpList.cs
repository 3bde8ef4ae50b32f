/*
 * Decodes the list (log table) record into a StructNode tree. It reads the _flag word, the area
 * and three spacing values inline, then two per-language font tables, then a long run of relative
 * sub-records anchored at StartReadPosition. One shared currentId counter numbers these children.
 * Top-level reads also attach a note on the multi-language font layout and a bit-by-bit flag
 * explanation built by ExplanFlag and ExplanOutType. Call order fixes both the stream layout and
 * the child ids, so inserting a counted field shifts every later id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using FenviDor.Spy.Common.Util;
using System.Collections;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 3.3.30 列表(日志表)
    /// </summary>
    public partial class TCmpList : StructBase
    {
        #region 结构体



        #endregion


        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, String parentId)
        {
            int currentId = 0;
            if (String.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
                node.Description = @"【注1】_fts类型由TFont[2]改为TFont(*[2])[N]，_fts[0](类型为TFont(*)[N])对应标题字体，_fts [1]对应列表字体，以支持多语种。N为语种数。";
            }
            else
            {
                // Nested reads take the start position here, before the flag is consumed, so every
                // relative read below resolves from this record's start.
                StartReadPosition = reader.BaseStream.Position;
            }

            // The item is kept so its Explanation can be set. The text passed here lists fewer
            // bits than ExplanFlag decodes; bits 21, 23 and 24 appear only in the explanation.
            var flagItem = reader.ReadUInt32(
                node,
                "_flag",
                "_flag", "//bit4(滚动条浏览)\r\n//bit5(划屏浏览)\r\n//bit6(显示标题栏)\r\n//bit11(升降序)-(0-升序,1-降序)\r\n//bit16~17(内容超出表格)-(0-截断,1-滚动,)\r\n//bit18(使用暂停)默认为ON\r\n",
                parentId: parentId);

            if (String.IsNullOrEmpty(parentId))
            {
                ExplanFlag(flagItem);
            }

            reader.ReadBaseData(node,
                                context,
                                () => new Rect(),
                                "_rt", "区域", "->Rect", "区域", null,
                                parentId, currentId++);
            
            // The three spacing values are plain uint fields and take no currentId, so _rt keeps
            // id 0 and the next counted child gets id 1.
            reader.ReadUInt32(
                node,
                "_brwsWd",
                "滚动条宽度", "滚动条宽度", null,
                parentId:parentId);

            reader.ReadUInt32(
                node,
                "_rowSpace",
                "行间距", "行间距", null,
                parentId: parentId);

            reader.ReadUInt32(
                node,
                "_colSpace",
                "列间距", "列间距", null,
                parentId: parentId);


            // The callback gets the node to fill (t) and reads one TFont per language, with child
            // ids 0 to LanguageCount-1. With 2 languages, for example, it adds 标题字体0 and 标题字体1.
            reader.ReadRelativeData(StartReadPosition, 
                node, 
                context,
                (t) =>
                    {
                        // The lambda captures currentId, so this increment happens only when the
                        // callback runs. The sub-parent id is built from parentId and that id with
                        // the "{0}.{1}" pattern, and the fonts hang under it rather than directly
                        // under parentId.
                        var subParentId = CommonUtil.GenerateNewParentId(parentId, currentId++, "{0}.{1}");
                        // A LanguageCount of 0 adds no fonts but still uses up the id taken on the
                        // line above.
                        for (int i = 0; i < context.LanguageCount; i++)
                        {
                            reader.ReadBaseData(t, context, () => new TFont(),
                                "标题字体" + i, "标题字体" + i, "->TFont", null, null,
                                subParentId, i);
                        }
                    },
                "_font1", "TFont1", "->TFont", null, null, parentId);

            // The list fonts use the same scheme. If both callbacks run, they take ids 1 and 2,
            // and the relative records after them start at 3.
            reader.ReadRelativeData(StartReadPosition,
                    node,
                    context,
                    (t) =>
                    {
                        var subParentId = CommonUtil.GenerateNewParentId(parentId, currentId++, "{0}.{1}");
                        for (int i = 0; i < context.LanguageCount; i++)
                        {
                            reader.ReadBaseData(t, context, () => new TFont(),
                                "列表字体" + i, "列表字体" + i, "->TFont", null, null,
                                subParentId, i);
                        }
                    },
                "_font2", "TFont2", "->TFont", null, null, parentId);


            // From here on, each call passes currentId++ directly, so ids follow call order from
            // _inf through to _loadPdf.
            reader.ReadRelativeData<ScrollInf>(
                StartReadPosition, node, context,
                () => new ScrollInf(),
                "_inf", "滚动", "->ScrollInf", "滚动(走马灯滚动或显示内容超出表格滚动)", null,
                parentId, currentId++);

            reader.ReadRelativeData<TimeFmt>(
                StartReadPosition, node, context,
                () => new TimeFmt(),
                "_time", "日期时间格式", "->TimeFmt", "日期时间格式", null,
                parentId, currentId++);

            reader.ReadRelativeData<ListItmInfOffsTab>(
                StartReadPosition, node, context,
                () => new ListItmInfOffsTab(),
                "_title", "列表栏", "->ListItmInfOffsTab", "列表栏(将勾选的项目依次填入)", null,
                parentId, currentId++);

            reader.ReadRelativeData<ListTableInf>(
                StartReadPosition, node, context,
                () => new ListTableInf(),
                "_tab", "表格属性", "->ListTableInf", "表格属性", null,
                parentId, currentId++);

            reader.ReadRelativeData<SerchCtrl>(
                StartReadPosition, node, context,
                () => new SerchCtrl(),
                "_sch", "查询功能", "->SerchCtrl", "查询功能", null,
                parentId, currentId++);

            reader.ReadRelativeData<CondCtrl>(
                StartReadPosition, node, context,
                () => new CondCtrl(),
                "_dspCtrl", "显现控制", "->CondCtrl", "显现控制", null,
                parentId, currentId++);

            reader.ReadRelativeData<Var>(
                StartReadPosition, node, context,
                () => new Var(),
                "_pause", "暂停刷新", "->Var", "暂停刷新", null,
                parentId, currentId++);

            // _loadCsv and _loadPdf both read a Db2Csv record and differ only in their field name
            // and labels.
            reader.ReadRelativeData<Db2Csv>(
                StartReadPosition, node, context,
                () => new Db2Csv(),
                "_loadCsv", "导出到CSV", "->Db2Csv", "导出到CSV", null,
                parentId, currentId++);

            reader.ReadRelativeData<Var>(
                StartReadPosition, node, context,
                () => new Var(),
                "_brws", "浏览寄存器", "->Var", "浏览寄存器", null,
                parentId, currentId++);

            reader.ReadRelativeData<Var>(
                StartReadPosition, node, context,
                () => new Var(),
                "_hideCol", "列隐藏寄存器", "->Var", "列隐藏寄存器", null,
                parentId, currentId++);

            reader.ReadRelativeData<DynaGraphCtrl>(
                StartReadPosition, node, context,
                () => new DynaGraphCtrl(),
                "_dyna", "动态图形控制", "->DynaGraphCtrl", "动态图形控制", null,
                parentId, currentId++);

            reader.ReadRelativeData<Var>(
                StartReadPosition, node, context,
                () => new Var(),
                "_autoRecoverTm", "浏览后自动恢复时间(秒)", "->Var", "浏览后自动恢复时间(秒)", null,
                parentId, currentId++);

            // _prt is read whatever bit 23 holds; that bit is reflected only in the explanation
            // text.
            reader.ReadRelativeData<ListPrint>(
                StartReadPosition, node, context,
                () => new ListPrint(),
                "_prt", "列表打印", "->ListPrint", "列表打印", null,
                parentId, currentId++);

            reader.ReadRelativeData<Var>(
                StartReadPosition, node, context,
                () => new Var(),
                "_sort", "动态排序寄存器", "->Var", "动态排序寄存器", null,
                parentId, currentId++);

            reader.ReadRelativeData<SelectTableInf>(
                StartReadPosition, node, context,
                () => new SelectTableInf(),
                "_selTab", "选中焦点", "->SelectTableInf", "选中焦点", null,
                parentId, currentId++);

            reader.ReadRelativeData<SelectCtrl>(
                StartReadPosition, node, context,
                () => new SelectCtrl(),
                "_selectRow", "逐行选中操作", "->SelectCtrl", "逐行选中操作", null,
                parentId, currentId++);

            reader.ReadRelativeData<Db2Csv>(
                StartReadPosition, node, context,
                () => new Db2Csv(),
                "_loadPdf", "导出到PDF", "->Db2Csv", "导出到PDF", null,
                parentId, currentId++);
            
        }

        /// <summary>
        /// 解释flag的定义
        /// </summary>
        /// <param name="fieldItem"></param>
        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            // Each single-bit option is tested with (flag >> n) & 1. For example, flag 0x10050
            // sets bits 4, 6 and 16, giving scroll-bar browse ON, title bar ON and overflow
            // 1-scroll (through ExplanOutType).
            var flag = fieldItem.Value;
            var eplanationSb = new StringBuilder();

            eplanationSb.Append("flag:");
            eplanationSb.AppendLine(flag.GetHexStr());
            
            eplanationSb.AppendLine(((flag >> 4) & 1) == 1 ? "bit4(滚动条浏览):ON" : "bit4(滚动条浏览):OFF");
            eplanationSb.AppendLine(((flag >> 5) & 1) == 1 ? "bit5(划屏浏览):ON" : "bit5(划屏浏览):OFF");
            eplanationSb.AppendLine(((flag >> 6) & 1) == 1 ? "bit6(显示标题栏):ON" : "bit6(显示标题栏):OFF");
            eplanationSb.AppendLine(((flag >> 11) & 1) == 1 ? "bit11(升降序):1-降序" : "bit11(升降序):0-升序");
            // The two-bit overflow field goes to a helper because it has more than two outcomes.
            ExplanOutType(eplanationSb, flag);
            eplanationSb.AppendLine(((flag >> 18) & 1) == 1 ? "bit18(使用暂停):1-ON" : "bit18(使用暂停):0-OFF");
            eplanationSb.AppendLine(((flag >> 21) & 1) == 1 ? "bit21(浏览后自动恢复):1-ON" : "bit21(浏览后自动恢复):0-OFF");
            eplanationSb.AppendLine(((flag >> 23) & 1) == 1 ? "bit23(列表打印_prt字段有效):1-ON" : "bit23(列表打印_prt字段有效):0-OFF");
            eplanationSb.AppendLine(((flag >> 24) & 1) == 1 ? "bit24(语种无关):1-ON" : "bit24(语种无关):0-OFF");
            
            // The hex value comes first and the lines follow in bit order; the result replaces any
            // earlier Explanation on the item.
            fieldItem.Explanation = eplanationSb.ToString();
        }

        private static void ExplanOutType(StringBuilder sb, uint flag)
        {
            // Shifting by 16 and masking with 0x3 keeps bits 16 and 17. Values 2 and 3 are
            // reported as abnormal with the number appended.
            var bit16_17 = (flag >> 16) & 0x3;
            switch (bit16_17)
            {
                case 0:
                    sb.AppendLine("bit16~17(内容超出表格):0-截断");
                    break;
                case 1:
                    sb.AppendLine("bit16~17(内容超出表格):1-滚动");
                    break;
                default:
                    sb.AppendLine("bit16~17(内容超出表格)数据异常:" + bit16_17);
                    break;
            }
        }
    }
}
