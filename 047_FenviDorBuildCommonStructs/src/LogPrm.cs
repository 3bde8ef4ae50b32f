/*
 * Reads log-operation settings: a flag, an extended-store entry, five text entries for grade
 * switching and login events, and a signature Var. Everything after the flag goes through
 * ReadRelativeData with StartReadPosition. This method does not set the class properties; the
 * values go into node.
 */
using System.IO;
using FenviDor.Build.Common.Interfaces;
using FenviDor.Build.Common.BaseStructs;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 日志操作
    /// </summary>
    internal class LogPrm : StructBase
    {
        /// <summary>
        /// 日志标记
        //bit0(_switchGradeOk~_logout等5个字段存在)
        //bit1(记录切换等级成功信息)
        //bit2(记录切换等级失败信息)
        //bit3(记录用户登录成功信息)
        //bit4(记录用户登录失败信息)
        //bit5(记录用户注销信息)
        //bit31(操作日志显示数值和标签内容)
        /// </summary>
        public uint _flag;
        public TExStore _store { get; set; }
        public TStr _switchGradeOk { get; set; }
        public TStr _switchGradeNg { get; set; }
        public TStr _loginOk { get; set; }
        public TStr _loginNg { get; set; }
        public TStr _logout { get; set; }
        public Var _sign { get; set; }
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            // Example by the bit notes: a flag of 0x21 has bit0 and bit5 set, so the five string
            // fields exist and logout records are kept.
            reader.ReadUInt32(node, "_flag", "日志标记", "//bit0(_switchGradeOk~_logout等5个字段存在)\r\n//bit1(记录切换等级成功信息)\r\n//bit2(记录切换等级失败信息)\r\n//bit3(记录用户登录成功信息)\r\n//bit4(记录用户登录失败信息)\r\n//bit5(记录用户注销信息)\r\n//bit31(操作日志显示数值和标签内容)");
            // The store and all five TStr entries are read in every case, without checking bit0 of
            // _flag.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TExStore(), "_store", "扩展存储", "->TExStore");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TStr(), "_switchGradeOk", "切换等级成功", "->TStr");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TStr(), "_switchGradeNg", "切换等级失败", "->TStr");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TStr(), "_loginOk", "用户登录成功", "->TStr");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TStr(), "_loginNg", "用户登录失败", "->TStr");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TStr(), "_logout", "用户注销", "->TStr");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_sign", "签名寄存器", "->Var");
        }

    }
}
