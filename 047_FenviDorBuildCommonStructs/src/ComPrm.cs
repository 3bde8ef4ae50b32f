/*
 * Reads a communication-port parameter record. After the base call it reads a fixed run of bytes,
 * words and dwords in on-disk order, then three Var references relative to StartReadPosition. Some
 * fields change meaning with the work mode. For 0x10 (CAN) and 0x55 (TCP), the data-bit, check-bit
 * and baud fields carry a port or address, so the work-mode field item is passed to ExplanBits and
 * ExplanBaud. The explain helpers here report unknown values as text and never throw.
 */
using System.Globalization;
using System.IO;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// ComPrm结构体
    /// </summary>
    class ComPrm : StructBase
    {
        #region Fields

        public uint _flag;

        public byte _hardware;

        public byte _protocolType;

        public ushort _maxListLen;

        public ushort _no;

        public ushort _workMode;

        public ushort _byteOrder;

        public byte _datBits;

        public byte _checkBits;

        public uint _baud;

        public byte _stopBits;

        public byte _masterSlaveMode;

        public ushort _plcDrvNo;

        public uint _plcResponceTimeout;

        public uint _protocalTimeout1;

        public uint _protocalTimeout2;

        public ushort _slaveNo;

        public ushort _maxBlockWords;

        public ushort _maxBlockBits;

        public byte _maxSpaceWords;

        public byte _maxSpaceBits;

        public byte _comIntervals;

        public byte _almInfDispTms;

        public byte _nRetrys;

        public byte _broadNo;

        public Var _serverId;

        public Var _tcpIp;

        public Var _tcpPort;
        #endregion

        /// <summary>
        /// 解析节点
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="node"></param>
        /// <param name="context"></param>
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);

            node.Description = "【注】该结构包含了网络PLC(即工作模式0x55-TCP)。\r\n【注2】将_no扩展成16位，以支持网络PLC超过256个的情况。\r\n\tCOM口的编号从0开始依次递增，网络PLC的编号从0x1000开始依次递增。";

            #region Simple Types

            // The low byte of the flag is the struct's DWORD count and the next byte its version;
            // ExplainFlag decodes them along with bits 16–18.
            ExplainFlag(reader.ReadUInt32(node, "_flag", "_flag", "//bit0~7(结构体占有的DWORD数)\r\n//bit8~15(结构体版本号)\r\n//bit16(启用广播)\r\n//bit17~18(超过重试次数后)-(0-继续重试,1-切断)"));

            reader.ReadByte(node, "_hardware", "_hardware", "0-串口，1-CAN，2-TCP，3-Profibus");
            reader.ReadByte(node, "_protocolType", "协议类型", "协议类型：0-普通方式，1-链表方式。此属性优先，也即如果此处为普通模式，REG_ADDR中设置了链表方式也无效。");
            reader.ReadUInt16(node, "_maxListLen", "_maxListLen", "如果采用链表方式，支持的最大链表长度（超出后变成普通读）");
            reader.ReadUInt16(node, "_no", "_no", "0-COM0,...,3-COM3,依次上排,工作模式决定物理接口是COM,CAN或TCP");
            // The whole FieldItem is kept, not just its value. ExplanWorkMode writes its
            // explanation, and ExplanBits and ExplanBaud read its value.
            var wordMode = reader.ReadUInt16(node, "_workMode", "工作模式", "工作模式0-232,1-485-4w,2-485-2w,3-pc232,0x10-CAN,0x55-TCP");
            ExplanWorkMode(wordMode);
            // In this method, _workMode is the only simple field copied onto the object. The other
            // values stay only in the node's field items.
            this._workMode = wordMode.Value;
            reader.ReadUInt16(node, "_byteOrder", "bit0~1(16位整数解码顺序), bit4~5(32位整数解码顺序), bit8~9(32位浮点数解码顺序)", "bit0~1(16位整数解码顺序), bit4~5(32位整数解码顺序), bit8~9(32位浮点数解码顺序)");
            // Both bytes are kept because TCP mode combines them into one port number, low byte
            // from _datBits and high byte from _checkBits.
            var d = reader.ReadByte(node, "_datBits", "数据位", "数据位(TCP端口号的低字节,CAN硬件端口号)");
            var ch = reader.ReadByte(node, "_checkBits", "校验位", "校验位(TCP端口号的高字节)");
            // Must run after both bytes and the work mode have been read.
            ExplanBits(d, ch, wordMode);
            var fieldItem = reader.ReadUInt32(node, "_baud", "波特率", "波特率(TCP的IP地址,CAN波特率数值)");
            ExplanBaud(fieldItem, wordMode);
            reader.ReadByte(node, "_stopBits", "停止位", "停止位");
            reader.ReadByte(node, "_masterSlaveMode", "_masterSlaveMode", "0-主,1-从");
            reader.ReadUInt16(node, "_plcDrvNo", "主模式通讯驱动程序号", "主模式通讯驱动程序号");
            reader.ReadUInt32(node, "_plcResponceTimeout", "PLC超时常数", "PLC超时常数");
            reader.ReadUInt32(node, "_protocalTimeout1", "协议超时常数1", "协议超时常数1");
            reader.ReadUInt32(node, "_protocalTimeout2", "协议超时常数2", "协议超时常数2");
            reader.ReadUInt16(node, "_slaveNo", "从设备号", "从设备号(保留不填)");
            reader.ReadUInt16(node, "_maxBlockWords", "驱动程序批量传输最大寄存器个数", "驱动程序批量传输最大寄存器个数");
            reader.ReadUInt16(node, "_maxBlockBits", "驱动程序批量传输最大位个数", "驱动程序批量传输最大位个数");
            reader.ReadByte(node, "_maxSpaceWords", "字组合最大间距常数", "字组合最大间距常数");
            reader.ReadByte(node, "_maxSpaceBits", "位组合最大间距常数", "位组合最大间距常数");
            reader.ReadByte(node, "_comIntervals", "通信时间间隔", "通信时间间隔");
            reader.ReadByte(node, "_almInfDispTms", "提示信息持续时间", "提示信息持续时间（单位秒）");
            reader.ReadByte(node, "_nRetrys", "出错后的重试次数", "出错后的重试次数");
            reader.ReadByte(node, "_broadNo", "广播站号", "广播站号");
            #endregion

            #region Referebce Types
            // The three Var references are read relative to the struct start, after all simple
            // fields.
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_serverId", "服务站号", "->Var", "服务站号");
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_tcpIp", "TCP的变量IP地址", "->Var", "TCP的变量IP地址");
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_tcpPort", "TCP的变量端口号", "->Var", "TCP的变量端口号");
            #endregion
        }

        #region else
        /// <summary>
        /// For mode 0x10 it prints the raw value as a CAN baud rate. For 0x55 it formats the same
        /// uint as an IP address via GetIpStr. For any other mode the explanation becomes an empty
        /// string.
        /// </summary>
        private static void ExplanBaud(FieldItem<uint> field, FieldItem<ushort> work)
        {
            var bundNumber = field.Value;
            var workValue = work.Value;

            var sb = new StringBuilder();

            // These are separate ifs rather than else-if. The modes are distinct values, so at
            // most one branch runs.
            if (workValue == 0x10)
            {
                sb.AppendLine("CAN波特率数值:" + bundNumber);
            }

            if (workValue == 0x55)
            {
                sb.Append("TCP的IP地址:" + bundNumber.GetIpStr());
            }

            field.Explanation = sb.ToString();
        }

        /// <summary>
        /// Builds the port as (checkBits &lt;&lt; 8) | dataBits. For example, data 0x50 and check
        /// 0x1F give 0x1F50 = 8016. The explanation goes only on the data-bits item, and modes
        /// other than 0x10 and 0x55 set none.
        /// </summary>
        private static void ExplanBits(FieldItem<byte> db, FieldItem<byte> cb, FieldItem<ushort> mode)
        {
            var db1 = db.Value;
            var cb1 = cb.Value;
            var workValue = mode.Value;

            var sb = new StringBuilder();

            var port = (((uint)cb1) << 8) | db1;
            if (workValue == 0x10)
            {
                sb.AppendLine("CAN硬件端口号:" + db1);
                db.Explanation = sb.ToString();
            }

            if (workValue == 0x55)
            {
                sb.AppendLine("TCP端口号:" + port);
                db.Explanation = sb.ToString();
            }
        }

        /// <summary>
        /// Writes the hex value and then the mode name. Any value other than the six listed
        /// produces an anomaly line with the decimal value.
        /// </summary>
        private static void ExplanWorkMode(FieldItem<ushort> fieldItem)
        {
            var flag = fieldItem.Value;

            var sb = new StringBuilder();
            sb.Append("workMode:");
            sb.AppendLine(flag.GetHexStr());

            switch (flag)
            {
                case 0:
                    sb.Append("工作模式:0-232");
                    break;
                case 1:
                    sb.Append("工作模式:1-485-4w");
                    break;
                case 2:
                    sb.Append("工作模式:2-485-2w");
                    break;
                case 3:
                    sb.Append("工作模式:3-pc232");
                    break;
                case 0x10:
                    sb.Append("工作模式:0x10-CAN");
                    break;
                case 0x55:
                    sb.Append("工作模式:0x55-TCP");
                    break;
                default:
                    sb.Append("工作模式数据异常:" + flag);
                    break;
            }
            fieldItem.Explanation = sb.ToString();
        }

        /// <summary>
        /// Example: flag 0x00030207 gives DWORD count 7, version 2, bit16 enabled, and bits 17–18 =
        /// (0x30207&gt;&gt;17)&amp;3 = 1, which selects "cut off".
        /// </summary>
        private static void ExplainFlag(FieldItem<uint> flagItem)
        {
            var flag = flagItem.Value;

            var sb = new StringBuilder();
            sb.Append("结构体占有的DWORD数:");
            // Invariant culture keeps the digits independent of the machine's locale.
            sb.AppendLine((flag & 0xFF).ToString(CultureInfo.InvariantCulture));

            sb.Append("结构体版本号:");
            sb.AppendLine((flag >> 8 & 0xFF).ToString(CultureInfo.InvariantCulture));

            sb.AppendLine(((flag >> 16 & 0x01) == 1) ? "bit16(启用广播):启用" : "bit16(启用广播):不启用");

            ExplanMethod(sb, flag);

            flagItem.Explanation = sb.ToString();
        }

        /// <summary>
        /// This is a 2-bit field. Values 2 and 3 become an anomaly line, and Append is used because
        /// this is the last text in the explanation.
        /// </summary>
        private static void ExplanMethod(StringBuilder sb, uint flag)
        {
            var method = flag >> 17 & 0x03;
            switch (method)
            {
                case 0:
                    sb.Append("bit17~18(超过重试次数后):0-继续重试");
                    break;
                case 1:
                    sb.Append("bit17~18(超过重试次数后):1-切断");
                    break;
                default:
                    sb.Append("bit17~18(超过重试次数后)数据异常:" + method);
                    break;
            }
        }
        #endregion
    }
}
