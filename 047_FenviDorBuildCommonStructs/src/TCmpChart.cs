/*
 * Reads the chart (curve) component layout into a StructNode and labels the node as a curve
 * component. ExplanFlag decodes the flag into ON and OFF lines. The inline area, scroll-bar width
 * and points-per-screen values come next, followed by the background, vernier, zoom, display,
 * pause, channel-hide, CSV export, dynamic-graph, auto-recover time and output entries.
 */
namespace FenviDor.Build.Common.Structs
{
    partial class TCmpChart : StructBase
    {
        /// <summary>
        /// 
        /////bit4(滚动条浏览)
        ///bit5(划屏浏览)
        ///bit18(使用暂停)
        ///bit20(使用通道隐藏寄存器)
        ///
        /// </summary>
        /// <summary>
        /// bit21(浏览后自动恢复)打开时,使用该成员
        /// </summary>

        public override void GenerateStructNode(System.IO.BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            base.GenerateStructNode(reader, node, context);
            // Set after the base call, so this description replaces any description the base step
            // put on the node.
            node.Description = "曲线元件";
                        
            ExplanFlag(reader.ReadUInt32(node, "_flag", "_flag", @"//bit4(滚动条浏览)
//bit5(划屏浏览)
//bit18(使用暂停)
//bit20(使用通道隐藏寄存器)
"));
            reader.ReadBaseData(node, context, () => new Rect(), "_rt", "区域", "->Rect", "区域");
            // _brwsWd and _nDsps are raw uint values with no decoding; the layout fixes their
            // place between the rectangle and the background entry.
            reader.ReadUInt32(node, "_brwsWd", "滚动条宽度", "滚动条宽度");
            reader.ReadUInt32(node, "_nDsps", "每屏显示点数", "每屏显示点数");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new ChartBkGrdInf(), "_bkgrd", "背景属性", "->ChartBkGrdInf", "背景属性");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new VernierInf(), "_vernier", "游标属性", "->VernierInf", "游标属性");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new ZoomCtrl(), "_zoom", "缩放属性", "->ZoomCtrl", "缩放属性");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new CondCtrl(), "_dspCtrl", "显现控制", "->CondCtrl", "显现控制");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_pause", "暂停刷新", "->Var", "暂停刷新");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_hideChn", "使用通道隐藏寄存器", "->Var", "使用通道隐藏寄存器");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Db2Csv(), "_loadCsv", "导出到CSV", "->Db2Csv", "导出到CSV");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new DynaGraphCtrl(), "_dyna", "动态图形控制", "->DynaGraphCtrl", "动态图形控制");
            // This auto-recover time entry belongs with flag bit 21 (auto-recover after browsing),
            // and it is read whether or not that bit is set.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_autoRecoverTm", "浏览后自动恢复时间(秒)", "->Var", "浏览后自动恢复时间(秒)");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new OutputCtrl(), "_output", "元件属性输出", "->OutputCtrl", "元件属性输出");

            
        }


        /// <summary>
        /// Lists bits 4, 5, 18 and 21 as ON or OFF after a hex header. Example: 0x240010 shows bits
        /// 4, 18 and 21 ON and bit 5 OFF.
        /// </summary>
        void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var value = fieldItem.Value;
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            builder.Append("flag:");
            builder.AppendLine(value.GetHexStr());
            builder.AppendLine((value >> 4 & 1u) == 1u ? "bit4(滚动条浏览):ON" : "bit4(滚动条浏览):OFF");
            builder.AppendLine((value >> 5 & 1u) == 1u ?   "bit5(划屏浏览):ON" : "bit5(划屏浏览):OFF");
            builder.AppendLine((value >> 18 & 1u) == 1u ?  "bit18(使用暂停):ON" : "bit18(使用暂停):OFF");
            builder.AppendLine((value >> 21 & 1u) == 1u ?  "bit21(浏览后自动恢复):ON" : "bit21(浏览后自动恢复):OFF");
            
            fieldItem.Explanation = builder.ToString();
        }

    }
}
