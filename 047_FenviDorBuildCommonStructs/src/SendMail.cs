/*
 * Reads a send-mail task: a flag, a recipient group number, then the title and the content as TStr
 * entries through ReadRelativeData with StartReadPosition. By the flag notes, setting bit0 makes
 * the alarm content serve as the title.
 */
using System.IO;
using FenviDor.Build.Common.Interfaces;
using FenviDor.Build.Common.BaseStructs;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 发送邮件 TaskSendMail (任务_发送邮件)
    /// </summary>
    internal class SendMail : StructBase
    {
        public uint _flag;
        public int _iRecipient;
        public TStr _title;//标题
        public TStr _content;//内容

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadUInt32(node, "_flag", "_flag", "//bit0(报警内容做标题)");
            reader.ReadInt32(node, "_iRecipient", "_iRecipient", "收件人分组号");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TStr(), "_title", "标题", "->TStr", "标题");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TStr(), "_content", "内容", "->TStr", "内容");
        }

    }
}
