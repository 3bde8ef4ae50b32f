/*
 * Parses a pipe component: a closed-graph block, a flow flag word, the flow block size, four
 * 16-bit sizing fields, frame colour, gallery ID and shadow, then a read-address block and the
 * flow start/stop condition. The 16-bit fields sit between the 32-bit ones, so the order of calls
 * must match the record byte for byte.
 */
using System;
using System.IO;


namespace FenviDor.Build.Common.Structs
{
    public partial class TCmpPipe : StructBase
    {

        /// <summary>
        /// 封闭图形
        /// </summary>
        
        /// <summary>
        /// 流动方向-(0-向上,1-向下,2-向左,3-向右：bit0~3)，流动步长：bit8~15
        /// </summary>

        /// <summary>
        /// 单位流动块尺寸(宽和高)
        /// </summary>











        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            var i = 0;
            // Top-level records use the base implementation; nested ones anchor relative offsets
            // at the current stream position.
            if (String.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                StartReadPosition = reader.BaseStream.Position;
            }
            // The closed-graph block takes index 0.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TCloseGraph(),
                                            "_graph", "封闭图形", "->TCloseGraph",
                                            "封闭图形", null, parentId, i++);
            reader.ReadUInt32(node, "_pipeFlg", "_pipeFlg", "//bit0~3(流动方向)-(0-向上,1-向下,2-向左,3-向右)，bit8~15(流动步长)", null, parentId);
            // _szFlow takes index 1 through ReadBaseData, which is given no anchor position.
            reader.ReadBaseData(node, context, () => new Size(), "_szFlow", "单位流动块尺寸(宽和高)", "->Size", 
                                                         "单位流动块尺寸(宽和高)", null, parentId, i++);
            // The four ReadUInt16 calls use a shorter argument list than ReadUInt32, with no null
            // before parentId.
            reader.ReadUInt16(node, "_lenFlow", "_lenFlow", "//单位流动块尺寸(宽和高)", parentId);
            reader.ReadUInt16(node, "_spaceFlow", "_spaceFlow", "//流动块间距", parentId);
            reader.ReadUInt16(node, "_diameter", "_diameter", "//管道直径，即背景图高度(水平方向)或宽度(垂直方向)", parentId);
            reader.ReadUInt16(node, "_frmWid", "_frmWid", "//边框宽度，即管壁厚度", parentId);
            reader.ReadUInt32(node, "_frmColor", "_frmColor", "//边框颜色", null, parentId);
            reader.ReadUInt32(node, "_gId", "_gId", "//流动块图库ID号", null, parentId);
            // The shadow is index 2, so _read and _flowCtrl that follow get 3 and 4.
            reader.ReadBaseData(node, context, () => new TShadow(), "_shd", "流动块阴影", "->TShadow", "流动块阴影", null , parentId, i++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(),
                                  "_read", "读地址(数据类型为无类型)", "->Var",
                                  "读地址(数据类型为无类型)", null, parentId, i++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new CondCtrl(),
                                   "_flowCtrl", "流动启停的控制条件", "->CondCtrl",
                                   "流动启停的控制条件", null, parentId, i++);
        }
    }
}
