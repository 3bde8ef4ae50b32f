/*
 * Parses a dynamic-graphic control record: a flag word whose low four bits enable control of
 * position, size, rotation and state, followed by one control-register Var found by an offset from
 * the record start. Top-level reads run base setup and get a decoded flag. Nested reads only
 * record the start position for that offset.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    public partial class DynaGraphCtrl : StructBase
    {


        #region impl IStructBase
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                StartReadPosition = reader.BaseStream.Position;
            }
            var flagItem = reader.ReadUInt32(node, "_flag", "_flag", "//bit0(控制位置)\r\n//bit1(控制大小)\r\n//bit2(控制旋转)\r\n//bit3(控制状态)\r\n", null, parentId);
            if (string.IsNullOrEmpty(parentId))
            {
                ExplainFlag(flagItem);
            }

            // The sequence number is the literal 0 because this is the record's only relative
            // child.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_ctl", "控制寄存器", "->Var", "控制寄存器", null, parentId, 0);
        }

        /// <summary>
        /// Each of bits 0 to 3 is tested on its own. A flag of 0x5 reads as position ON, size OFF,
        /// rotation ON, state OFF. The last line uses Append, so the text has no trailing newline.
        /// </summary>
        private void ExplainFlag(FieldItem<uint> flagItem)
        {
            var flag = flagItem.Value;

            var explan = new System.Text.StringBuilder();
            explan.Append("flag:");
            explan.AppendLine(flag.GetHexStr());
            explan.AppendLine((flag & 0x1) == 1 ? "bit0(控制位置):ON" : "bit0(控制位置):OFF");
            explan.AppendLine((flag >> 1 & 0x1) == 1 ? "bit1(控制大小):ON" : "bit1(控制大小):OFF");
            explan.AppendLine((flag >> 2 & 0x1) == 1 ? "bit2(控制旋转):ON" : "bit2(控制旋转):OFF");
            explan.Append((flag >> 3 & 0x1) == 1 ? "bit3(控制状态):ON" : "bit3(控制状态):OFF");

            flagItem.Explanation = explan.ToString();
        }
        #endregion
    }
}
