/*
 * Reads a storage-limit parameter that is a single flag word, whose low eight bits hold a type
 * code. The explanation built for it shows only the hex value; the type codes are described only
 * in the field comment.
 */
using System.ComponentModel;
using System.IO;
using System.Text;
using FenviDor.Build.Common;

namespace FenviDor.Build.Common.Structs
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    internal class StoreLimitPrm : StructBase
    {
        public uint _flag;

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            ExplanFlag(reader.ReadUInt32(node, "_flag", "_flag", "//bit0~7(类型)-(1-按事件分组,2-事件编号)"));
        }

        private static void ExplanFlag(FieldItem<uint> flagItem)
        {
            var flag = flagItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());

            flagItem.Explanation = sb.ToString();
        }
    }
}
