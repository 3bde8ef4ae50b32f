/*
 * Reads zoom settings: a flag whose bit0 enables two-point touch zoom and bit1 register zoom, then
 * a Var holding the zoom percentage. The Var is read through a relative read with currentId 0.
 * Root nodes get a fixed description and a per-bit explanation of the flag.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    public partial class ZoomCtrl : StructBase
    {

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            if (string.IsNullOrEmpty(parentId)) //此节点为根节点
            {
                base.GenerateStructNode(reader, node, context, null); //设置类型,大小,名称等
                node.Description = "缩放设置";
            }
            else
            {
                // Recorded as the base handed to the relative read of _zoomVal.
                this.StartReadPosition = reader.BaseStream.Position;
            }

            var flag = reader.ReadUInt32(node, "_flag", "_flag", "//bit0(两点触控缩放)\r\n//bit1(寄存器缩放)", parentId: parentId);
            if (string.IsNullOrEmpty(parentId)) //此节点为根节点
                this.ExplanFlag(flag);
            
            reader.ReadRelativeData(this.StartReadPosition, node, context, 
                () => new Var(), "_zoomVal", "缩放百分比值", "->Var", "缩放百分比值", parentId: parentId, currentId: 0);
        }
        /// <summary>
        /// Appends the hex value, then one line per bit; for example, flag 0x2 gives bit0 OFF and
        /// bit1 ON. Both bit lines end with a newline.
        /// </summary>
        private void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var flag = fieldItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(UsefulExtension.GetHexStr(flag));
            sb.AppendLine((flag & 1u) == 1u ? "bit0(两点触控缩放):ON" : "bit0(两点触控缩放):OFF");
            sb.AppendLine(((flag >> 1) & 1u) == 1u ? "bit1(寄存器缩放):ON" : "bit1(寄存器缩放):OFF");
            fieldItem.Explanation = sb.ToString();
        }
    }
}
