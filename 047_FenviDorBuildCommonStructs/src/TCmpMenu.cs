/*
 * Describes a menu component as labelled nodes. GenerateStructNode reads a button block, a 32-bit
 * menu flag, the scroll-bar width and three colour items read inline. Relative blocks follow for
 * the read, write and enable addresses, the extended properties and a trigger variable. ExplanFlag
 * decodes the flag, filling one StringBuilder through ExplanType and ExplanPop, and also takes the
 * row spacing from the top byte.
 */
using System.IO;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 菜单
    /// </summary>
    partial class TCmpMenu : StructBase
    {
        /// <summary>
        /// 按钮基础数据
        /// </summary>
        /// <summary>
        /// 菜单标志
        /// </summary>
        /// <summary>
        /// 滚动条宽度
        /// </summary>
        /// <summary>
        /// 选中颜色
        /// </summary>
        /// <summary>
        /// 背景颜色
        /// </summary>
        /// <summary>
        /// 边框颜色
        /// </summary>
        /// <summary>
        /// 读地址
        /// </summary>
        /// <summary>
        /// 写地址
        /// </summary>
        /// <summary>
        /// 使能控制地址
        /// </summary>
        /// <summary>
        /// 扩展属性
        /// </summary>
        /// <summary>
        /// 触发执行
        /// </summary>


        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            // The base part is read first; the reads below pass StartReadPosition, which is
            // inherited from StructBase.
            base.GenerateStructNode(reader, node, context);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TCmpButton(), "_button", "按钮基础数据", "->TCmpButton", "按钮基础数据");
            // The hint passed to ReadUInt32 only documents the bit layout; the decoding itself
            // happens in ExplanFlag.
            ExplanFlag(reader.ReadUInt32(node, "_menuFlg", "_menuFlg",
                "//bit4(滚动条浏览)\r\n" +
                "//bit5(划屏浏览)\r\n" +
                "//bit12~14(类型)-(0-清单,1-下拉清单)\r\n" +
                "//bit16~17(弹出方式)-(0-向下,1-向上)\r\n" +
                "//bit24~31(行间距)\r\n"
                ));
            reader.ReadUInt32(node, "_brwsWd", "滚动条宽度", "滚动条宽度");
            // The two brushes and the frame pen are read inline with ReadBaseData, not as relative
            // blocks.
            reader.ReadBaseData(node, context, () => new TBrush(), "_selBrh", "选中颜色", "->TBrush");
            reader.ReadBaseData(node, context, () => new TBrush(), "_bakBrh", "背景颜色", "->TBrush");
            reader.ReadBaseData(node, context, () => new TPen(), "_frmPen", "边框颜色", "->TPen");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_read", "读地址", "->Var", "读地址");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_write", "写地址", "->Var", "写地址");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_enbCtrl", "使能控制地址", "->Var", "使能控制地址");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new MenuPrm(), "_prm", "扩展属性", "->MenuPrm", "扩展属性");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_trigRun", "触发执行", "->Var", "触发执行");
        }

        #region Implementation

        /// <summary>
        /// An unknown type or popup value is noted in the explanation as unknown, so explanation
        /// of the field and parsing of later fields go on.
        /// </summary>
        private void ExplanFlag(FieldItem<uint> flagItem)
        {
            var flag = flagItem.Value;
            var sb = new StringBuilder();
            sb.Append("menuFlg:");
            sb.AppendLine(flag.GetHexStr());
            // Bits 4 and 5 are single on/off bits, each tested as (flag >> n) & 1.
            if ((flag >> 4 & 1) == 1)//bit4
                sb.AppendLine("bit4(滚动条浏览):ON");
            else
                sb.AppendLine("bit4(滚动条浏览):OFF");
            if ((flag >> 5 & 1) == 1)//bit5
                sb.AppendLine("bit5(划屏浏览):ON");
            else
                sb.AppendLine("bit5(划屏浏览):OFF");
            // Type and popup are decoded in bit order, so the text lists fields from low bits to
            // high.
            ExplanType(sb, flag);
            ExplanPop(sb, flag);
            // The top byte is the row spacing as a plain number from 0 to 255. For example, flag
            // 0x0A011030 gives spacing 10, type 1 (drop-down list), popup 1 (upward), and bits 4
            // and 5 ON.
            sb.AppendLine("行间距为:" + (flag >> 24 & 255));
            flagItem.Explanation = sb.ToString();
        }

        private static void ExplanPop(StringBuilder sb, uint flag)
        {
            // For a 2-bit field, 2 or 3 is noted as unknown.
            uint pop = flag >> 16 & 3;
            switch (pop)
            {
                case 0:
                    sb.AppendLine("bit16~17(弹出方式)-0-向下");
                    break;
                case 1:
                    sb.AppendLine("bit16~17(弹出方式)-1-向上");
                    break;
                default:
                    sb.AppendLine("bit16~17(弹出方式)-未知的弹出方式:" + pop);
                    break;
            }
        }

        private static void ExplanType(StringBuilder sb, uint flag)
        {
            //bit12~14(类型)-(0-清单,1-下拉清单)
            var type = flag >> 12 & 7;
            // Three bits give 0-7, but only 0 (list) and 1 (drop-down list) are named, so 2 to 7
            // are written out with their value.
            switch (type)
            {
                case 0:
                    sb.AppendLine("bit12~14(类型)-0-清单");
                    break;
                case 1:
                    sb.AppendLine("bit12~14(类型)-1-下拉清单");
                    break;
                default:
                    sb.AppendLine("bit12~14(类型)-未知的类型:" + type);
                    break;
            }
        }

        #endregion
    }
}
