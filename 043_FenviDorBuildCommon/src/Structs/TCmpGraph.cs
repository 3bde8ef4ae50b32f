/*
 * Decodes a basic shape record into a StructNode tree, reading strictly in stream order. It reads
 * the _flag word, then the inline area, pen and rotation, then four sub-records located through
 * StartReadPosition. A top-level read also sets the node description and has ExplanFlag turn the
 * arrow bits into text. Nested reads skip both, and the explanation never changes the value read.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using FenviDor.Spy.Common.Util;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 3.3.5 基本图形(点线矩形圆椭圆)控制
    /// </summary>
    public partial class TCmpGraph : StructBase
    {
        #region 结构体


        #endregion
        

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            int currentId = 0;
            if (String.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
                node.Description = "基本图形";
            }
            else
            {
                // When nested, the current stream position is recorded, so the relative reads
                // below start from this record rather than from whatever StartReadPosition held
                // before.
                StartReadPosition = reader.BaseStream.Position;
            }

            // The returned field item is kept so that ExplanFlag can fill in its Explanation
            // afterwards.
            var flag = reader.ReadUInt32(
                node,
                "_flag",
                "_flag",
                "//bit0~3(开始箭头)-(0-无,1-,2-)\r\n//bit4~7(结束箭头)-(定义同上)",
                parentId: parentId);
            if (String.IsNullOrEmpty(parentId))
            {
                // Explanation text is built only for top-level reads; a nested graph keeps the
                // fixed flag text passed above.
                ExplanFlag(flag);
            }

            // The inline sub-records take ids 0, 1 and 2 in call order, and the relative ones
            // continue at 3 to 6, so reordering these calls renumbers them.
            reader.ReadBaseData(node,
                            context,
                            () => new Rect(),
                            "_rt", "区域", "->Rect", null, null,
                            parentId, currentId++);

            reader.ReadBaseData(node,
                context,
                () => new TPen(),
                "_pen", "画笔", "->TPen", null, null,
                parentId, currentId++);

            reader.ReadBaseData(node,
                context,
                () => new TRotate(),
                "_rot", "旋转", "->TRotate", null, null,
                parentId, currentId++);

            // Every relative read below is given the same StartReadPosition as its anchor.
            reader.ReadRelativeData<CondCtrl>(
                StartReadPosition, node, context,
                () => new CondCtrl(),
                "_dsp", "显现控制", "->CondCtrl", "显现控制", null,
                parentId, currentId++);

            reader.ReadRelativeData<LedCtrl>(
                StartReadPosition, node, context,
                () => new LedCtrl(),
                "_led", "指示灯控制", "->LedCtrl", "指示灯控制", null,
                parentId, currentId++);

            reader.ReadRelativeData<DynaGraphCtrl>(
                StartReadPosition, node, context,
                () => new DynaGraphCtrl(),
                "_dyna", "动态图形控制", "->DynaGraphCtrl", "动态图形控制", null,
                parentId, currentId++);

            reader.ReadRelativeData<TCmpWordLedItemOffsTab>(
                StartReadPosition, node, context,
                () => new TCmpWordLedItemOffsTab(),
                "_wordLed", "_wordLed", "->TCmpWordLedItemOffsTab", null, null,
                parentId, currentId++);
        }

        /// <summary>
        /// 解释flag的定义
        /// </summary>
        /// <param name="flagItem"></param>
        private static void ExplanFlag(FieldItem<uint> flagItem)
        {
            var flag = flagItem.Value;
            var explanationSb = new StringBuilder();

            explanationSb.Append("flag:");
            explanationSb.AppendLine(flag.GetHexStr());

            // The low nibble is the start arrow: 0 means none, 1 hollow and 2 solid. For example,
            // flag 0x21 gives 1 here and 2 for the end arrow, that is left hollow and right solid.
            // Any other value is reported as abnormal with the number appended.
            var bit0_3 = flag & 0xF;
            switch (bit0_3)
            {
                case 0:
                    explanationSb.AppendLine("bit0~3(开始箭头):0-无");
                    break;
                case 1:
                    explanationSb.AppendLine("bit0~3(开始箭头):1-左空心");
                    break;
                case 2:
                    explanationSb.AppendLine("bit0~3(开始箭头):2-左实心");
                    break;
                default:
                    explanationSb.AppendLine("bit0~3(开始箭头):数据异常" + bit0_3);
                    break;
            }

            // Shifting by 4 and masking with 0xF isolates bits 4 to 7; bits above 7 play no part
            // in this text.
            var bit4_7 = (flag >> 4) & 0xF;
            switch (bit4_7)
            {
                case 0:
                    explanationSb.AppendLine("bit4~7(结束箭头):0-无");
                    break;
                case 1:
                    explanationSb.AppendLine("bit4~7(结束箭头):1-右空心");
                    break;
                case 2:
                    explanationSb.AppendLine("bit4~7(结束箭头):2-右实心");
                    break;
                default:
                    explanationSb.AppendLine("bit4~7(结束箭头):数据异常" + bit4_7);
                    break;
            }

            // The hex value and both arrow lines are joined into one text and assigned to the
            // field item.
            flagItem.Explanation = explanationSb.ToString();
        }
    }
}
