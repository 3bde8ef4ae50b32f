using System;
using System.Linq;
using System.Text;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 窗口控制条
    /// </summary>
    class WinCtrBar : StructBase
    {
        //_flag 4 标志
        /// <summary>
        /// 标志
        /// bit0(显示关闭按钮)
        /// bit1(显示标题)
        /// bit2(使用标题栏背景色)
        /// </summary>
        public UInt32 _flag;
        //_caption 32 标题内容  Iptr
        public Text _caption;
        //_titleBrh 20 标题栏的颜色
        public TBrush _titleBrh;

        public WinCtrBar()
        {
            _titleBrh = new TBrush();
        }

        /// <summary>
        /// Order of reads is flag, the relative caption Text, then the inline title brush; it must
        /// match the struct layout.
        /// </summary>
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);

            //_flag 4 标志
            var flagField = reader.ReadUInt32(node, "_flag", "_flag", "//bit0(显示关闭按钮)\r\n//bit1(显示标题)\r\n//bit2(使用标题栏背景色)\r\n");
            ExplanFlag(flagField);
            //_caption 32 标题内容
            reader.ReadRelativeData(StartReadPosition, node, context, () =>
            {
                return new Text();
            }, "_caption", "标题", "->Text", "标题");
            //_titleBrh 20 标题栏的颜色
            reader.ReadBaseData(node, context, () =>
            {
                return new TBrush();
            }, "_titleBrh", "标题栏颜色填充", "->TBrush");
        }

        /// <summary>
        /// Bit2 (title bar background colour) is documented but not printed here.
        /// </summary>
        private void ExplanFlag(FieldItem<uint> fieldItem)
        {
            uint flag = fieldItem.Value;
            StringBuilder sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(UsefulExtension.GetHexStr(flag));
            sb.AppendLine((flag & 1u) == 1u ? "bit0(显示关闭按钮):ON" : "bit0(显示关闭按钮):OFF");
            sb.Append((flag >> 1 & 1u) == 1u ? "bit1(显示标题):ON" : "bit1(显示标题):OFF");
            fieldItem.Explanation = sb.ToString();
        }
    }
}
