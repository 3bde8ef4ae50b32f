/*
 * Builds the node for a button. It reads a flag word, a Rect and a key value in place, then eight
 * sub-structures through ReadRelativeData from StartReadPosition: display and operation
 * properties, two OperGrps notify entries, enable, display and communication CondCtrl blocks, an
 * action offset table and dynamic graphics. All reads share one reader, so the call order must
 * follow the data. At top level, ExplanFlag decodes bits 8~10.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    public partial class TCmpButton: StructBase
    {












        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            // Counts only the sub-structure reads. The flag and key reads take no index.
            int index = 0;

            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                // A nested button takes the current stream position as the base for its relative
                // reads.
                StartReadPosition = reader.BaseStream.Position;
            }

            var flagItem = reader.ReadUInt32(node, nameof(_flag), nameof(_flag), @"//bit0~3()-()
//bit8~10(使能条件不符时)-(0-无,1-显示无效标记,2-隐藏)
",null, parentId,false);
            // Flag text is built only when there is no parent.
            if (string.IsNullOrEmpty(parentId))
            {
                ExplanFlag(flagItem);
            }
          

            reader.ReadBaseData(node, context, () => new Rect(), nameof(_rt), "区域", "->Rect", "区域", null, parentId, index++);

            // Per its description, 0 means no key is mapped. The value is read as-is.
            reader.ReadUInt32(node,nameof(_keyId), "映射键值", "映射键值(0表示不使用)", null, parentId, false, false);
       
            reader.ReadRelativeData(StartReadPosition, node, context, () => new DspPrm(),
                nameof(_dspPrm), "显示属性" , "->DspPrm" , "显示属性(图库,标签等)", null, parentId, index++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new OperPrm()
                , nameof(_operPrm), "操作属性" , "->OperPrm" , "操作属性(操作确认、特效操作等)", null, parentId, index++);

            // Both notify entries share the _notify name with suffixes [0] and [1]. The first is
            // the before-operation notice, the second the after-operation notice.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new OperGrps(),
                $"{nameof(_notify)}[0]", "操作前通知","->OperGrps[]", "操作前通知", null, parentId, index++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new OperGrps(),
                $"{nameof(_notify)}[1]", "操作后通知", "->OperGrps[]","操作后通知", null, parentId, index++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new CondCtrl(),
                 nameof(_enbCtrl), $"使能控制" , "->CondCtrl" , "使能控制" ,null, parentId, index++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new CondCtrl(),
                 nameof(_dspCtrl), $"显现控制" ,  "->CondCtrl" , "显现控制", null, parentId, index++);
            // The action table is read as a WgtActOffsTab object like the other sub-structures.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new WgtActOffsTab(),
                nameof(_acts),$"_acts" , "->WgtActOffsTab" , null, null, parentId, index++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new DynaGraphCtrl(),
                nameof(_dyna), $"_dyna", "->DynaGraphCtrl" , "动态图形", null, parentId, index++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new CondCtrl(),
                nameof(_commCtrl), $"通信设置" ,  "->CondCtrl" , "通信设置", null, parentId, index++);
        }

        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var flag = fieldItem.Value;
            StringBuilder sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());

            // A 3-bit field. For example, 0x200 gives 2, the hide label. Values 3~7 are reported
            // as abnormal.
            uint v = (flag >> 8) & 0x7;
            switch (v)
            {
                case 0:
                    sb.AppendLine("bit8~10(使能条件不符时):0-无");
                    break;

                case 1:
                    sb.AppendLine("bit8~10(使能条件不符时):1-显示无效标记");
                    break;
                case 2:
                    sb.AppendLine("bit8~10(使能条件不符时):2-隐藏");
                    break;
                default:
                    sb.AppendLine($"bit8~10(使能条件不符时):数据异常_{v}");
                    break;
            }

            fieldItem.Explanation = sb.ToString();
        }
    }
}
