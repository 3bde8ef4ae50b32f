/*
 * Reads a scale-limit record: a flag word whose bit 8 enables scaling and bit 9 selects inverse
 * scaling, then four Var children read relative to StartReadPosition. Those are two actual-value
 * limits followed by two scaled-value limits. At top level the base setup runs, the node gets its
 * description and the flag is explained. Nested calls instead record the current stream position
 * as the base for the relative reads.
 */
using FenviDor.Spy.Common.Util;
using System;
using System.Linq;
using System.Text;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 比例上下限
    /// </summary>
    public partial class ScaleLmt : StructBase
    {
        //刻度控件对象的变量比例值的部分值上下限
        /// <summary>
        /// [0]为列/当前下限 [1]为行/当前上限
        /// </summary>
        /// <summary>
        /// [0]为列/当前下限 [1]为行/当前上限
        /// </summary>



        public override void GenerateStructNode(System.IO.BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            int currentId = 0;
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);

                node.Description = "比例上下限";
            }
            else
            {
                // This must be captured before the flag read advances the stream, because all four
                // relative reads below take it as their base.
                StartReadPosition = reader.BaseStream.Position;
            }

            var flag = reader.ReadUInt32(node, nameof(_flag), nameof(_flag), "//bit8(比例开启)\r\n//bit9(反比例)", null, parentId, false);
            if (string.IsNullOrEmpty(parentId))
            {
                ExplanFlag(flag);
            }
            // The four reads run in the order _objLmt[0], _objLmt[1], _sclLmt[0], _sclLmt[1] and
            // get child ids 0–3.
            reader.ReadRelativeData(StartReadPosition, node, context, () => { return new Var(); },
            "_objLmt[0]", "_objLmt[0]", "->Var[]", "实际值上下限", null, parentId, currentId++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => { return new Var(); },
                "_objLmt[1]", "_objLmt[1]", "->Var[]", "实际值上下限", null, parentId, currentId++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => { return new Var(); },
                "_sclLmt[0]", "_sclLmt[0]", "->Var[]", "比例值上下限", null, parentId, currentId++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => { return new Var(); },
                "_sclLmt[1]", "_sclLmt[1]", "->Var[]", "比例值上下限", null, parentId, currentId++);

            
        }

        /// <summary>
        /// Only bits 8 and 9 are decoded. For example, 0x0300 shows both ON. The last line uses
        /// Append, so no trailing newline follows it.
        /// </summary>
        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var flag = fieldItem.Value;
            StringBuilder sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());
            sb.AppendLine((flag >> 8 & 0x0001) == 0x0001 ? "bit8(比例开启):ON" : "bit8(比例开启):OFF");
            sb.Append((flag >> 9 & 0x0001) == 0x0001 ? "bit9(反比例):ON" : "bit9(反比例):OFF");
            fieldItem.Explanation = sb.ToString();


        }
    }
}
