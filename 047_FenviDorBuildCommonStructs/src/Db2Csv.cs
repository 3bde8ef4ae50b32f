/*
 * Reads a 64-byte CSV export record into the node tree. It reads a flag and five relative Var
 * links: trigger, target, sub-directory, file name and progress. It then reads a password length,
 * followed by a relative password block whose size comes from that length. ExplanFlag writes the
 * hex flag, passes the storage medium to ExplanStore and decodes the export mode inline.
 */
using System;
using System.IO;
using System.Text;
using FenviDor.Build.Common;
using WindowsFormsApplication1.Structs.Basic;
namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 导出数据到CSV(64字节)
    /// </summary>
    class Db2Csv : StructBase
    {
        /// <summary>
        /// 标记
        /// </summary>
        public uint _flag;
        /// <summary>
        /// 触发寄存器
        /// </summary>
        public Var _trig;
        /// <summary>
        /// 存储指定位置,调用格式为:$选择的存储介质编号(2Byte).指定目录$
        /// </summary>
        public Var _target;
        /// <summary>
        /// 保存文件的子目录名(0表示不使用)
        /// </summary>
        public Var _subDir;
        /// <summary>
        /// 自定义生成文件名(为0表示不使用)
        /// </summary>
        public Var _csvName;
        /// <summary>
        /// 输出文件的百分比(由系统填充)
        /// </summary>
        public Var _percent;
        /// <summary>
        /// 密码长度
        /// </summary>
        public uint _pswdLen;
        /// <summary>
        /// 密码
        /// </summary>
        public string _pswdStr;

        /// <inheritdoc />
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            ExplanFlag(reader.ReadUInt32(node, "_flag", nameof(_flag), "//bit0~3(导出指定位置)-(0-HMI,1-SD卡,2-U盘1,3-U盘2)\t\r\n\t\t//bit8~10(导出方式)-(0-分天导出,1-单一文件,2-)"));
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_trig", "触发寄存器", "->Var", "触发寄存器");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_target", "寄存器设定位置(0表示不使用)", "->Var", "寄存器设定位置");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_subDir", "子目录名", "->Var", "子目录名");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_csvName", "自定义文件名(0表示不使用)", "->Var", "自定义文件名");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_percent", "进度寄存器(百分比)", "->Var", "进度寄存器(百分比)");
            // The length must be read before the password, because the lambda below captures len
            // to decide how many bytes to read.
            var len = reader.ReadUInt32(node, "_pswdLen", "_pswdLen", "密码长度").Value;
            // The password bytes are read through the same reader inside the relative read. len is
            // converted by System.Convert.ToInt32, which throws OverflowException for lengths
            // above int.MaxValue.
            reader.ReadRelativeData(StartReadPosition, node, context, t => reader.ReadBytes(t, System.Convert.ToInt32(len), "_pswdStr", "_pswdStr"), "_pswdStr", "密码", "->string");
        }
        /// <summary>
        /// 解释flag
        /// </summary>
        /// <param name="fieldItem"></param>
        private void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var flag = fieldItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());
            ExplanStore(sb, flag);
            // Bits 8 to 10 are compared only with 1, so every other value, including 2, prints the
            // per-day label. Flag 0x102 gives medium 2 (U盘1) and mode 1 (single file).
            sb.AppendLine(((flag >> 8) & 7) == 1 ? "bit8~10(导出方式):1-单一文件" : "bit8~10(导出方式):0-分天导出");
            fieldItem.Explanation = sb.ToString();
        }
        /// <summary>
        /// 解释存储介质
        /// </summary>
        /// <param name="sb"></param>
        /// <param name="flag"></param>
        private static void ExplanStore(StringBuilder sb, uint flag)
        {
            // Only the low four bits are decoded here; values 4 to 15 print the raw number in the
            // anomaly line.
            var val = flag & 0xF;
            switch (val)
            {
                case 0:
                    sb.AppendLine("bit0~3(存储介质):0-HMI");
                    break;
                case 1:
                    sb.AppendLine("bit0~3(存储介质):1-SD卡");
                    break;
                case 2:
                    sb.AppendLine("bit0~3(存储介质):2-U盘1");
                    break;
                case 3:
                    sb.AppendLine("bit0~3(存储介质):3-U盘2");
                    break;
                default:
                    sb.AppendLine("bit0~3(存储介质):数据异常-" + val);
                    break;
            }
        }
    }
}
