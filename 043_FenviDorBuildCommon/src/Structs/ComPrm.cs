/*
 * Reads one communication-port parameter record (serial, CAN or TCP) from a binary stream into a
 * StructNode. The fields follow a fixed layout: flag, port settings, timeouts, batch limits, and
 * three relative Var references. On top-level reads it also attaches a node description and
 * decoded explanations: the flag via ExplainFlag and ExplanMethod, the work mode via
 * ExplanWorkMode, and the data, check and baud fields via ExplanBits and ExplanBaud. Those last
 * three reinterpret their raw bytes according to the work mode read earlier, which is also kept in
 * _workMode.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
namespace FenviDor.Build.Common.Structs
{
	/// <summary>
	/// PLC_SETUP
	/// </summary>
    public partial class ComPrm:StructBase
    {

		public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            // 下面引用的相对起点
            var i = 0;
            // Top-level reads delegate to the base class and attach the node description. Nested
            // reads record the current position as the origin for the relative references at the
            // end.
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
                node.Description = @"【注】该结构包含了网络PLC(即工作模式0x55-TCP)。
【注2】将_no扩展成16位，以支持网络PLC超过256个的情况。
	COM口的编号从0开始依次递增，网络PLC的编号从0x1000开始依次递增。";
            }
            else
            {
                StartReadPosition = reader.BaseStream.Position;
            }
            var flag = reader.ReadUInt32(node, "_flag", "_flag", @"//bit0~7(结构体占有的DWORD数)
//bit8~15(结构体版本号)
//bit16(启用广播)
//bit17~18(超过重试次数后)-(0-继续重试,1-切断)", null, parentId, false);
            if (string.IsNullOrEmpty(parentId))
            {
                ExplainFlag(flag);
            }
            reader.ReadByte(node, "_hardware", "_hardware", "0-串口，1-CAN，2-TCP，3-Profibus", parentId);
            reader.ReadByte(node, "_protocolType", "协议类型",
            "协议类型：0-普通方式，1-链表方式。此属性优先，也即如果此处为普通模式，REG_ADDR中设置了链表方式也无效。", parentId);
            reader.ReadUInt16(node, "_maxListLen", "_maxListLen",
                "如果采用链表方式，支持的最大链表长度（超出后变成普通读）", parentId, false);
            reader.ReadUInt16(node, "_no", "_no",
                "0-COM0,...,3-COM3,依次上排,工作模式决定物理接口是COM,CAN或TCP", parentId, false);
            // The work mode must be read before _datBits, _checkBits and _baud, because their
            // explanations depend on it.
            var work = reader.ReadUInt16(node, "_workMode", "工作模式", "工作模式0-232,1-485-4w,2-485-2w,3-pc232,0x10-CAN,0x55-TCP", parentId, false);
            if (string.IsNullOrEmpty(parentId))
            {
                ExplanWorkMode(work);
                // _workMode is updated only on top-level reads; nested reads leave it unchanged.
                _workMode = work.Value;
            }
            reader.ReadUInt16(node, "_byteOrder", "bit0~1(16位整数解码顺序), bit4~5(32位整数解码顺序), bit8~9(32位浮点数解码顺序)",
                "bit0~1(16位整数解码顺序), bit4~5(32位整数解码顺序), bit8~9(32位浮点数解码顺序)", parentId, false);
            // For TCP, these two bytes together hold the port number and _baud holds the IP
            // address, so the same bytes mean different things in each mode.
            var datBitsItem = reader.ReadByte(node, "_datBits", "数据位", "数据位(TCP端口号的低字节,CAN硬件端口号)", parentId);
            var checkBitsItem = reader.ReadByte(node, "_checkBits", "校验位", "校验位(TCP端口号的高字节)", parentId);
            var baudItem = reader.ReadUInt32(node, "_baud", "波特率", "波特率(TCP的IP地址,CAN波特率数值)", null, parentId, false);
            if (string.IsNullOrEmpty(parentId))
            {
                // Passes the work-mode item so the bytes can be reinterpreted. For modes other
                // than 0x10 and 0x55, ExplanBits attaches nothing and ExplanBaud attaches an empty
                // string.
                ExplanBits(datBitsItem, checkBitsItem, work);
                ExplanBaud(baudItem, work);
            }
            reader.ReadByte(node, "_stopBits", "停止位", "停止位", parentId);
            reader.ReadByte(node, "_masterSlaveMode", "_masterSlaveMode", "0-主,1-从", parentId);
            reader.ReadUInt16(node, "_plcDrvNo", "主模式通讯驱动程序号",
                "主模式通讯驱动程序号", parentId, false);
            reader.ReadUInt32(node, "_plcResponceTimeout", "PLC超时常数",
                "PLC超时常数", null, parentId, false);
            reader.ReadUInt32(node, "_protocalTimeout1", "协议超时常数1",
                "协议超时常数1", null, parentId, false);
            reader.ReadUInt32(node, "_protocalTimeout2", "协议超时常数2",
                "协议超时常数2", null, parentId, false);
            reader.ReadUInt16(node, "_slaveNo", "从设备号", "从设备号(保留不填)",
                parentId, false);
            reader.ReadUInt16(node, "_maxBlockWords", "驱动程序批量传输最大寄存器个数",
                "驱动程序批量传输最大寄存器个数", parentId, false);
            reader.ReadUInt16(node, "_maxBlockBits", "驱动程序批量传输最大位个数",
                "驱动程序批量传输最大位个数", parentId, false);
            reader.ReadByte(node, "_maxSpaceWords", "字组合最大间距常数",
                "字组合最大间距常数", parentId);
            reader.ReadByte(node, "_maxSpaceBits", "位组合最大间距常数",
                "位组合最大间距常数", parentId);
            reader.ReadByte(node, "_comIntervals", "通信时间间隔",
                "通信时间间隔", parentId);
            reader.ReadByte(node, "_almInfDispTms", "提示信息持续时间",
                "提示信息持续时间（单位秒）", parentId);
            reader.ReadByte(node, "_nRetrys", "出错后的重试次数", "出错后的重试次数",
                parentId);
            reader.ReadByte(node, "_broadNo", "广播站号", "广播站号", parentId);
            // The three relative Var references take currentId 0, 1 and 2 in this order.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_serverId",
            "服务站号", "->Var", "服务站号",
            null, parentId, i++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_tcpIp",
            "TCP的变量IP地址", "->Var", "TCP的变量IP地址",
            null, parentId, i++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_tcpPort",
             "TCP的变量端口号", "->Var", "TCP的变量端口号",
             null, parentId, i++);
        }

        /// <summary>
        /// Explains _baud by work mode. For 0x10 it shows the value as a decimal CAN baud rate, and
        /// for 0x55 it formats the value as an IP address with GetIpStr. Any other mode leaves the
        /// builder empty, so the explanation becomes an empty string.
        /// </summary>
        private static void ExplanBaud(FieldItem<uint> field, FieldItem<ushort> work)
        {
            // ReSharper disable once PossibleInvalidOperationException
            var baudVal = field.Value;
            var workVal = work.Value;
            var sb = new StringBuilder();
            if (workVal == 0x10) sb.AppendLine("CAN波特率数值:" + baudVal.ToString(CultureInfo.InvariantCulture));
            if (workVal == 0x55) sb.Append("TCP的IP地址:" + baudVal.GetIpStr());
            field.Explanation = sb.ToString();
        }

        /// <summary>
        /// Combines the check byte (high) and data byte (low) into a 16-bit TCP port; for example,
        /// checkBits 0x90 and dataBits 0x1F give 0x901F, which is 36895. For CAN, only the data
        /// byte is shown, as the hardware port. The explanation goes on the data-bits field only,
        /// and nothing is set for other modes.
        /// </summary>
        private static void ExplanBits(FieldItem<byte> db, FieldItem<byte> cb, FieldItem<ushort> mode)
        {
            // ReSharper disable once PossibleInvalidOperationException
            var dbValue = db.Value;
            var cbValue = cb.Value;
            var modeValue = mode.Value;
            var sb = new StringBuilder();
            var port = (uint)(cbValue << 8 | dbValue);
            if (modeValue == 0x10)
            {
                sb.AppendLine("CAN硬件端口号:" + dbValue.ToString(CultureInfo.InvariantCulture));
                db.Explanation = sb.ToString();
            }
            if (modeValue == 0x55)
            {
                sb.AppendLine("TCP端口号:" + port.ToString(CultureInfo.InvariantCulture));
                db.Explanation = sb.ToString();
            }
        }

        /// <summary>
        /// Writes the hex code, then the mode name for the six known codes 0, 1, 2, 3, 0x10 and
        /// 0x55. Any other value is reported as abnormal with its decimal value.
        /// </summary>
        private static void ExplanWorkMode(FieldItem<ushort> fieldItem)
        {
            // ReSharper disable once PossibleInvalidOperationException
            var code = fieldItem.Value;
            var sb = new StringBuilder();
            sb.Append("workMode:");
            sb.AppendLine(code.GetHexStr());
            switch (code)
            {
                case 0x0:
                    sb.Append("工作模式:0-232"); break;
                case 0x1:
                    sb.Append("工作模式:1-485-4w"); break;
                case 0x2:
                    sb.Append("工作模式:2-485-2w"); break;
                case 0x3:
                    sb.Append("工作模式:3-pc232"); break;
                case 0x10:
                    sb.Append("工作模式:0x10-CAN"); break;
                case 0x55:
                    sb.Append("工作模式:0x55-TCP"); break;
                default:
                    sb.Append("工作模式数据异常:" + code.ToString(CultureInfo.InvariantCulture)); break;
            }
            fieldItem.Explanation = sb.ToString();
        }

        /// <summary>
        /// Decodes the flag. The low byte is the record size in DWORDs, bits 8 to 15 are the
        /// version, bit16 is broadcast, and bits 17 to 18 are the action after retries run out. For
        /// example, 0x00031208 gives size 8, version 18, broadcast on and action 1 (cut off).
        /// </summary>
        private static void ExplainFlag(FieldItem<uint> flagItem)
        {
            // ReSharper disable once PossibleInvalidOperationException
            var flag = flagItem.Value;
            var sb = new StringBuilder();
            sb.Append("结构体占有的DWORD数:");
            sb.AppendLine((flag & 0xFF).ToString(CultureInfo.InvariantCulture));
            sb.Append("结构体版本号:");
            sb.AppendLine(((flag >> 8) & 0xFF).ToString(CultureInfo.InvariantCulture));
            sb.AppendLine((flag >> 16 & 1) == 1 ? "bit16(启用广播):启用" : "bit16(启用广播):不启用");
            ExplanMethod(sb, flag);
            flagItem.Explanation = sb.ToString();
        }
        private static void ExplanMethod(StringBuilder sb, uint flag)
        {
            // Two bits allow 0 to 3, but only 0 and 1 are defined, so 2 and 3 are reported as
            // abnormal.
            var code = (flag >> 17) & 0x3;
            switch (code)
            {
                case 0x0:
                    sb.Append("bit17~18(超过重试次数后):0-继续重试"); break;
                case 0x1:
                    sb.Append("bit17~18(超过重试次数后):1-切断"); break;
                default:
                    sb.Append("bit17~18(超过重试次数后)数据异常:" + code.ToString(CultureInfo.InvariantCulture)); break;
            }
        }
    }
}
