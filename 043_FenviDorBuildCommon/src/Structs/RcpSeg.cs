/*
 * Reads the recipe storage-medium setting, which is a single 32-bit flag, and on a root parse
 * attaches a text breakdown of it.
 */
using System;
using System.Linq;
using System.Text;
using FenviDor.Build.Common.Structs;
using System.Windows;

namespace FenviDor.Build.Common.Structs
{
    public partial class RcpSeg : StructBase
    {
        // 1 配方存储介质
        //   dwFlag  不使用存储介质（bit0：0）
        //           适用存储介质（bit0：1）
        //           类型（bit1-3）：0-不存储，1-HMI，2-SD，3-USB1，4-USB2


        public override void GenerateStructNode(System.IO.BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            // 只有创建根节点的时候做以下操作  
            if (String.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
                node.Description = "配方存储介质设置。";
            }

            var flagItem = reader.ReadUInt32(node, "_flag", "_flag", "配方存储介质", null, parentId);

            // 只有创建根节点的时候做以下操作  
            if (String.IsNullOrEmpty(parentId))
            {
                ExplanFlag(flagItem);
            }
        }

        /// <summary>
        /// Reports bit0 (whether a storage medium is used) from v &amp; 1, which can only be 0 or
        /// 1. It then appends a fixed legend for the type in bits 1 to 3 without decoding those
        /// bits. To read the type by hand, take (v &gt;&gt; 1) &amp; 7: for v = 0x5, bit0 is 1 and
        /// the type is 2, which the legend lists as SD.
        /// </summary>
        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            uint v = fieldItem.Value;
            StringBuilder desc = new StringBuilder();
            desc.Append("flag:");
            desc.AppendLine(v.GetHexStr());
            switch (v & 1)
            {
                case 0:
                    desc.AppendLine("bit0: 0不使用存储介质"); break;
                case 1:
                    desc.AppendLine("bit0: 1适用存储介质"); break;
                default:
                    break;
            }
            // 配方存储介质（bit1-3）：0 -不存储，1 - HMI，2 - SD，3 - USB1，4 - USB2

            desc.AppendLine("bit1~3(类型):0-不存储, 1-HMI, 2-SD, 3-USB1, 4-USB2");

            fieldItem.Explanation = desc.ToString();
        }
    }
}
