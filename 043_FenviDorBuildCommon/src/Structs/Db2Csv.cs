/*
 * Reads a Db2Csv record: a 32-bit _flag, five relative Var references (trigger, target,
 * sub-directory, file name and percent register), a password length, and then a relative reference
 * to that many password bytes. currentId numbers the five Vars 0 to 4. For a top-level read, the
 * flag is decoded into the storage medium from bits 0 to 3 and the export mode from bits 8 to 10.
 */
using System;
using System.IO;
using System.Text;
using FenviDor.Spy.Common.Util;


namespace FenviDor.Build.Common.Structs
{
    public partial class Db2Csv : StructBase
    {
        /// <summary>
        /// flag	bit0~3(导出指定位置)-(0-HMI,1-SD卡,2-U盘1,3-U盘2)		
        /// bit8~10(导出方式)-(0-分天导出,1-单一文件,2-)
        /// </summary>

        /// <summary>
        /// 触发寄存器
        /// </summary>

        /// <summary>
        ///	寄存器设定位置(0表示不使用)
        /// </summary>

        /// <summary>
        /// 子目录名
        /// </summary>

        /// <summary>
        /// 自定义文件名(0表示不使用)
        /// </summary>

        /// <summary>
        /// 百分比寄存器
        /// </summary>

        /// <summary>
        /// 密码字符串长度
        /// </summary>

        /// <summary>
        /// 密码字符串
        /// </summary>

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            var currentId = 0;
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                // A nested record takes the position before its flag as the base for all six
                // relative references.
                StartReadPosition = reader.BaseStream.Position;
            }

            var flagItem = reader.ReadUInt32(node, "_flag", "_flag",
                "//bit0~3(导出指定位置)-(0-HMI,1-SD卡,2-U盘1,3-U盘2)\t\r\n"
                + "\t\t//bit8~10(导出方式)-(0-分天导出,1-单一文件,2-)", null, parentId);
            if (string.IsNullOrEmpty(parentId))
            {
                ExplanFlag(flagItem);
            }

            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_trig", "触发寄存器", "->Var", "触发寄存器", null, parentId, currentId++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_target", "寄存器设定位置(0表示不使用)", "->Var", "寄存器设定位置", null, parentId, currentId++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_subDir", "子目录名", "->Var", "子目录名", null, parentId, currentId++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_csvName", "自定义文件名(0表示不使用)", "->Var", "自定义文件名", null, parentId, currentId++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_percent", "进度寄存器(百分比)", "->Var", "进度寄存器(百分比)", null, parentId, currentId++);

            // The length must be read before the password so the reader lambda below knows how
            // many bytes to take; Convert.ToInt32 throws OverflowException if the stored length is
            // above int.MaxValue. The lambda passes parentId, currentId (5 at that point) and the
            // format "{0}.{1}" to GenerateNewParentId, incrementing currentId when it runs.
            var len = reader.ReadUInt32(node, "_pswdLen", "_pswdLen", "密码长度", null, parentId, true).Value;
            //获取密码
            reader.ReadRelativeData(StartReadPosition, node
                , context, t => reader.ReadBytes(t, Convert.ToInt32(len), "_pswdStr", "_pswdStr", null, CommonUtil.GenerateNewParentId(parentId, currentId++, "{0}.{1}")), "_pswdStr", "密码", "->string", null, null, parentId);
        }

        private void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var flag = fieldItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());
            ExplanStore(sb, flag);
            // Only the value 1 in bits 8 to 10 reads as single file, while 0 and every value from
            // 2 to 7 show the per-day text. For flag 0x0102, this line reads single file and the
            // medium line reads 2.
            sb.AppendLine((((flag >> 8) & 0x7)) == 1 ? "bit8~10(导出方式):1-单一文件" : "bit8~10(导出方式):0-分天导出");
            fieldItem.Explanation = sb.ToString();
        }

        private static void ExplanStore(StringBuilder sb, uint flag)
        {
            // The low four bits give 0 to 15. Values 0 to 3 are named and 4 to 15 are reported as
            // abnormal with the raw value appended.
            var store = flag & 0xF;
            switch (store)
            {
                case 0: //0-HMI
                    sb.AppendLine("bit0~3(存储介质):0-HMI");
                    break;
                case 1://1-SD卡
                    sb.AppendLine("bit0~3(存储介质):1-SD卡");
                    break;
                case 2://U盘1
                    sb.AppendLine("bit0~3(存储介质):2-U盘1");
                    break;
                case 3://U盘2
                    sb.AppendLine("bit0~3(存储介质):3-U盘2");
                    break;
                default:
                    sb.AppendLine("bit0~3(存储介质):数据异常-" + store);
                    break;
            }
        }
    }
}
