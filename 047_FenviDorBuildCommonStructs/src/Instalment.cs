/*
 * Describes an instalment-reminder record: flags, a producer code, a first deadline, a tooltip,
 * timing values and a notify register. The ProducerCode and Tooltip setters reject text longer
 * than their fixed byte sizes. GenerateStructNode reads every field into a StructNode in
 * declaration order, ending with the notify register read as relative data.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 分期付款结构定义
    /// </summary>
    internal class Instalment : StructBase
    {
        /// <summary>
        /// Bit0 enables the reminder, bit1 lets the window close after expiry, bit2 protects the
        /// system time, bit3 enables notification.
        /// </summary>
        public uint _flag;

        private string _producerCode;

        private const int CodeSize = 8;

        /// <summary>
        /// Holds year, month, day, hour and minute; the constructor allocates all five.
        /// </summary>
        public ushort[] _firstDeadline;

        private string _tooltip;

        private const int TipSize = 64;

        public ushort _reminder;

        public ushort _interval;

        public ushort _maxTimespan;

        public Var _notify;

        public string ProducerCode
        {
            get { return _producerCode; }
            set
            {
                // Length is counted in Encoding.Default bytes, not characters, so a multi-byte
                // character uses more of the 8-byte limit.
                if (System.Text.Encoding.Default.GetBytes(value).Length > CodeSize)
                {
                    throw new ArgumentException("提示信息长度不能大于" + CodeSize);
                }
                _producerCode = value;
            }
        }

        public string Tooltip
        {
            get { return _tooltip; }
            set
            {
                if (System.Text.Encoding.Default.GetBytes(value).Length > TipSize)
                {
                    throw new ArgumentException("提示信息长度不能大于" + TipSize);
                }
                _tooltip = value;
            }
        }

        public Instalment() { _firstDeadline = new ushort[5]; }

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            // Reads follow the binary layout's field order.
            reader.ReadUInt32(node, "_flag", "_flag", @"//bit0(启用提示)
//bit1(到期后，允许关闭提示窗口)
//bit2(系统时间保护)
//bit3(启用通知)");
            reader.ReadString(node, CodeSize, "_producerCode", "_producerCode", "厂商码");
            reader.ReadUInt16Array(node, 5, "_firstDeadline", "_firstDeadline",
                "第一期到期时间：[0]-年，[1]-月，[2]-日，[3]-时，[4]-分");
            reader.ReadString(node, TipSize, "_tooltip", "提示信息");
            reader.ReadUInt16(node, "_reminder", "_reminder", "//到期前几天开始提示(单位：天)");
            reader.ReadUInt16(node, "_interval", "_interval", "///提示窗口间隔时间(单位：分钟)");
            reader.ReadUInt16(node, "_maxTimespan", "_maxTimespan", "//最大修改时间跨度(单位：分钟)");
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_notify", "通知寄存器", "->Var", "通知寄存器");
        }
    }
}
