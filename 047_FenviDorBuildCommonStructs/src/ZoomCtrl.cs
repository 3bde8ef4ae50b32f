using System;
using System.Linq;
using System.Text;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 缩放设置
    /// </summary>
    class ZoomCtrl : StructBase
    {
        //_flag 4 标志
        /// <summary>
        /// bit0(两点触控缩放)
        /// bit1(寄存器缩放)
        /// </summary>
        public UInt32 _flag;
        //_zoomVal 32 缩放百分比值
        public Var _zoomVal;

        /// <summary>
        /// Reads the zoom flag and then the relative Var holding the zoom percentage.
        /// </summary>
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);

            node.Description = "缩放设置";
            //_flag 4 标志
            var flagField = reader.ReadUInt32(node, "_flag", "_flag", "//bit0(两点触控缩放)\r\n//bit1(寄存器缩放)");
            ExplanFlag(flagField);
            //_zoomVal 32 缩放百分比值
            reader.ReadRelativeData(StartReadPosition, node, context, () =>
            {
                return new Var();
            }, "_zoomVal", "缩放百分比值", "->Var", "缩放百分比值");
        }

        private void ExplanFlag(FieldItem<uint> fieldItem)
        {
            uint flag = fieldItem.Value;
            StringBuilder sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(UsefulExtension.GetHexStr(flag));
            sb.AppendLine((flag & 1u) == 1u ? "bit0(两点触控缩放):ON" : "bit0(两点触控缩放):OFF");
            sb.AppendLine((flag >> 1 & 1u) == 1u ? "bit1(寄存器缩放):ON" : "bit1(寄存器缩放):OFF");
            fieldItem.Explanation = sb.ToString();
        }
    }
}
