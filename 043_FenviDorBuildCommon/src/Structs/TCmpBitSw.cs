/*
 * Reads a bit switch: a TCmpButton through ReadRelativeData, then the _swFlg word, then read and
 * write Var addresses, all on one reader and in that order. At top level, ExplanFlag decodes the
 * switch function in bits 16~18 and the action ID in bits 20~23 into the flag's explanation.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    public partial class TCmpBitSw: StructBase
    {



   

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            int index = 0;

            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                // For a nested read, the base for the relative reads is the stream position at
                // entry.
                StartReadPosition = reader.BaseStream.Position;
            }

            // The button data comes first, before the switch flag.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TCmpButton(), "_button", "按钮基础数据", "->TCmpButton", "按钮基础数据", null, parentId, index++);
            var flagItem = reader.ReadUInt32(node, nameof(_swFlg), nameof(_swFlg), @"//bit16~18(切换功能)-(0-开,1-关,2-取反,3-复位)
//bit20~23(动作ID)-( 0x1-按下,0x2-弹起)
",null,parentId);
            // The switch flag is decoded only when the node is at top level.
            if (string.IsNullOrEmpty(parentId))
            {
                ExplanFlag(flagItem);
            }
            
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_read", "读地址", "->Var", "读地址", null, parentId, index++);

            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_write", "写地址", "->Var", "写地址", null, parentId, index++);
        }

        /// <summary>
        /// Example: flag 0x00120000 gives switch function 2 and action ID 1.
        /// </summary>
        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var flag = fieldItem.Value;
            StringBuilder sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());

            ExplanSw(sb, flag);
            ExplanAction(sb, flag);

            fieldItem.Explanation = sb.ToString();
        }

        private static void ExplanAction(StringBuilder sb, uint flag)
        {
            // Only action IDs 1 and 2 have labels. A value of 0 or 3~15 goes to the default
            // branch.
            uint v = (flag >> 20) & 0xF;
            switch (v)
            {
                case 1:
                    sb.AppendLine($"bit20~23(动作ID):0x1-按下");
                    break;
                case 2:
                    sb.AppendLine("bit20~23(动作ID):0x2-弹起");
                    break;
                default:
                    sb.AppendLine($"bit20~23(动作ID)数据异常:{v}");
                    break;
            }
        }

        private static void ExplanSw(StringBuilder sb, uint flag)
        {
            // A 3-bit field: values 0~3 are named, and 4~7 are reported as abnormal.
            uint v = (flag >> 16) & 7;
            switch (v)
            {
                case 0:
                    sb.AppendLine("bit16~18(切换功能):0-开");
                    break;
                case 1:
                    sb.AppendLine("bit16~18(切换功能):1-关");
                    break;
                case 2:
                    sb.AppendLine("bit16~18(切换功能):2-取反");
                    break;
                case 3:
                    sb.AppendLine("bit16~18(切换功能):3-复位");
                    break;
                default:
                    sb.AppendLine($"bit16~18(切换功能)数据异常:{v}");

                    break;
            }
        }
    }
}
