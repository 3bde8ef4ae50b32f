/*
 * Reads the external storage settings record and explains its flag word. GenerateStructNode reads
 * the flag, buffer size, free-space lower limit and storage limit. It then reads relative links to
 * the sub-directory name, low-space notify bit, clear control, db import, db export, limit
 * parameters and file management. ExplanFlag writes the hex value and then decodes the fields in
 * bit order: the medium in bits 0 to 3, the CSV and millisecond bits 4 and 5, the storage mode in
 * bits 8 to 10 and the full-store action in bits 12 to 14.
 */
using System.IO;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    partial class TExStore : StructBase
    {








        /// <summary>
        /// Every read takes its bytes from the same reader in turn, so the call order must match
        /// the stored field order.
        /// </summary>
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            base.GenerateStructNode(reader, node, context);
            ExplanFlag(reader.ReadUInt32(node, "_flag",
                "_flag", "//bit0~3(存储介质)-(0-不存储,1-HMI,2-SD卡,3-U盘1,4-U盘2)\r\n//bit4(输出到CSV)\r\n//bit5(保存毫秒值)\r\n//bit8~10(存储方式)-(0-按天存储,1-单一文件,2-)\r\n//bit12~14(存满的操作)-(0-删除旧记录,1-,)\r\n")); //bit0~3(存储介质)-(0-不存储,1-HMI,2-SD卡,3-U盘1,4-U盘2)//bit4(输出到CSV)//bit5(保存毫秒值)//bit8~10(存储方式)-(0-按天存储,1-单一文件,2-)//bit12~14(存满的操作)-(0-删除旧记录,1-,)
            reader.ReadUInt32(node, "_bufLen", "存储缓冲", "存储缓冲(单位B)"); //存储缓冲(单位B)
            reader.ReadUInt32(node, "_minFree", "剩余空间下限值", "剩余空间下限值(单位B)"); //剩余空间下限值(单位B)
            reader.ReadUInt32(node, "_maxStore", "存储限制", "存储限制(存储天数或条目数的上限值)"); //存储限制(存储天数或条目数的上限值)
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_subDir", "子目录名", "->Var",
                "子目录名(保留变量形式)");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_notify", "空间不足通知位",
                "->Var", "剩余空间不足的通知位");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_clear", "清除控制", "->Var",
                "清除控制");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new InputFile(), "_dbImport", "导入db",
                "->InputFile", "导入db");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Db2Csv(), "_dbExport", "导出Db", "->Db2Csv",
                "导出Db");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new StoreLimitPrm(), "_limit", "存储限制",
                "->StoreLimitPrm", "存储限制");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new CustomFile(), "_custom", "文件管理",
                "->CustomFile", "文件管理");
        }

        private static void ExplanFlag(FieldItem<uint> flagItem)
        {
            var num = flagItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(num.GetHexStr());

            ExplanStore(sb, num);
            sb.AppendLine((((num >> 4) & 1u) == 1u) ? "bit4(输出到CSV):ON" : "bit4(输出到CSV):OFF");
            sb.AppendLine((((num >> 5) & 1u) == 1u) ? "bit5(保存毫秒值):ON" : "bit5(保存毫秒值):OFF");
            ExplanStoreMode(sb, num);
            ExplanFullOper(sb, num);
            flagItem.Explanation = sb.ToString();
        }

        /// <summary>
        /// Masks bits 12 to 14 to a value from 0 to 7: 0 deletes old records, 1 discards new ones,
        /// and 2 to 7 print abnormal. This is the last part written and it uses Append, so the text
        /// has no closing line break.
        /// </summary>
        private static void ExplanFullOper(StringBuilder sb, uint flag)
        {
            var num = (flag >> 12) & 7u;
            switch (num)
            {
                case 0u:
                    sb.Append("bit12~14(存满的操作):0-删除旧记录");
                    break;
                case 1u:
                    sb.Append("bit12~14(存满的操作):1-不追加(丢弃)");
                    break;
                default:
                    sb.Append("bit12~14(存满的操作):数据异常-" + num);
                    break;
            }
        }

        /// <summary>
        /// Bits 8 to 10 give 0 for one file per day, 1 for a single file, and 2 to 7 for abnormal
        /// data.
        /// </summary>
        private static void ExplanStoreMode(StringBuilder sb, uint flag)
        {
            var num = (flag >> 8) & 7u;
            switch (num)
            {
                case 0u:
                    sb.AppendLine("bit8~10(存储方式):0-按天存储");
                    break;
                case 1u:
                    sb.AppendLine("bit8~10(存储方式):1-单一文件");
                    break;
                default:
                    sb.AppendLine("bit8~10(存储方式):数据异常-" + num);
                    break;
            }
        }

        /// <summary>
        /// Masks the low four bits to a value from 0 to 15: values 0 to 4 name a medium and 5 to 15
        /// are abnormal. Example: 0x2112 gives medium 2 (SD card), CSV ON, milliseconds OFF, single
        /// file, and full-store value 2, which is abnormal.
        /// </summary>
        private static void ExplanStore(StringBuilder sb, uint flag)
        {
            var num = flag & 0xFu;
            switch (num)
            {
                case 0u:
                    sb.AppendLine("bit0~3(存储介质):0-不存储");
                    break;
                case 1u:
                    sb.AppendLine("bit0~3(存储介质):1-HMI");
                    break;
                case 2u:
                    sb.AppendLine("bit0~3(存储介质):2-SD卡");
                    break;
                case 3u:
                    sb.AppendLine("bit0~3(存储介质):3-U盘1");
                    break;
                case 4u:
                    sb.AppendLine("bit0~3(存储介质):4-U盘2");
                    break;
                default:
                    sb.AppendLine("bit0~3(存储介质):数据异常-" + num);
                    break;
            }
        }
    }
}
