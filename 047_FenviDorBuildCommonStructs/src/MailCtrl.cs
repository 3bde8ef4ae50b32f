/*
 * Reads mail settings: a flag, then fixed-size text slots for the server, account, password,
 * sender name and sender address, with the port between the server and account slots. After those
 * come Var entries for send state and server reply, and then the recipient table. The reads follow
 * the stored order, so the port must stay between the first two text slots.
 */
using System.IO;
using FenviDor.Build.Common.Interfaces;
using FenviDor.Build.Common.BaseStructs;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 邮件通信
    /// </summary>
    internal class MailCtrl : StructBase
    {

        public uint _flag;
        public char[] _smtpServer;
        public int _port;
        public char[] _account;
        public char[] _password;
        public char[] _senderName;
        public char[] _senderAddr;
        public Var _state;
        public Var _return;
        public TRecipientInfOffsTab _recipients;

        public MailCtrl()
        {

            // Each buffer is 64 long, the same length each ReadString call below uses for its
            // slot.
            _smtpServer = new char[64];
            _account = new char[64];
            _password = new char[64];
            _senderName = new char[64];
            _senderAddr = new char[64];
        }

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadUInt32(node, "_flag", "_flag", "//bit0(服务器需要验证) //bit8~9(加密类型0-无,1-)");
            // The 64 passed here sets how far the reader advances before the port, so a different
            // length would shift every later field.
            reader.ReadString(node, 64, "_smtpServer", "_smtpServer", "//服务器");
            reader.ReadInt32(node, "_port", "_port", "端口号");
            reader.ReadString(node, 64, "_account", "_account", "//账号");
            reader.ReadString(node, 64, "_password", "_password", "//密码");
            reader.ReadString(node, 64, "_senderName", "_senderName", "//发件人名称");
            reader.ReadString(node, 64, "_senderAddr", "_senderAddr", "//发件地址");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_state", "发送状态（0表示不使用）", "->Var", "发送状态（0表示不使用）");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_return", "服务器返回信息", "->Var", "服务器返回信息");
            // The recipients are read through TRecipientInfOffsTab, which is handed the list of
            // recipient entries.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TRecipientInfOffsTab(), "_recipients", "收件人管理", "->TRecipientInfOffsTab", "收件人管理");
        }
    }
}
