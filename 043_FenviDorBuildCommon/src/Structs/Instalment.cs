using System;
using System.IO;
using System.Text;
using FenviDor.Build.Common;
using Gw.Common.Ldt;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public class Instalment : StructBase
    {
        public uint _flag; //_uncnum!启动flag/////bit0(启用提示)
        //bit1(到期后，允许关闭提示窗口)
        //bit2(系统时间保护)
        //bit3(启用通知)
        private string _producerCode; //_string 厂商码 
        private const int CodeSize = 8;
        public ushort[] _firstDeadline; //_uncnum[5]
        //[15]第一期到期时间：[0]-年，[1]-月，[2]-日，[3]-时，[4]-分
        private string _tooltip; //_string64
        private const int TipSize = 64;
        public ushort _reminder; //_uncnum!//到期前几天开始提示(单位：天)
        public ushort _interval; //_uncnum!///提示窗口间隔时间(单位：分钟)
        public ushort _maxTimespan; //_uncnum!//最大修改时间跨度(单位：分钟)
        public Var _notify; //_TVarDs12//通知寄存器

        public string ProducerCode
        {
            get { return _producerCode; }
            // Length is checked in bytes of the system default encoding, so multibyte characters
            // count more than once toward the limit of 8.
            set
            {
                if (Encoding.Default.GetBytes(value).Length>CodeSize)
                {
                    throw new ArgumentException("提示信息长度不能大于"+CodeSize);
                }
                _producerCode = value;
            }
        }

        public string Tooltip
        {
            get { return _tooltip; }
            // Same byte-length rule as ProducerCode, with a limit of 64 bytes.
            set
            {
                if (Encoding.Default.GetBytes(value).Length > TipSize)
                {
                    throw new ArgumentException("提示信息长度不能大于" + TipSize);
                }
                _tooltip = value;
            }
        }

        public Instalment()
        {
            // Holds year, month, day, hour and minute, in that order.
            _firstDeadline = new ushort[5];
        }

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context);
            }
            else
            {
                StartReadPosition = reader.BaseStream.Position;
            }
            reader.ReadUInt32(node, "_flag", "_flag", "//bit0(启用提示)\r\n//bit1(到期后，允许关闭提示窗口)\r\n//bit2(系统时间保护)\r\n//bit3(启用通知)", relationId: parentId);
            // The producer code occupies exactly CodeSize bytes in the stream whatever its text
            // length.
            reader.ReadString(node, CodeSize, "_producerCode", "_producerCode", "厂商码", relationId: parentId);
            reader.ReadUInt16Array(node, 5, "_firstDeadline", "_firstDeadline", "第一期到期时间：[0]-年，[1]-月，[2]-日，[3]-时，[4]-分",
                relationId: parentId);
            reader.ReadString(node, TipSize, "_tooltip", "提示信息", relationId: parentId);
            reader.ReadUInt16(node, "_reminder", "_reminder", "//到期前几天开始提示(单位：天)", relationId: parentId);
            reader.ReadUInt16(node, "_interval", "_interval", "///提示窗口间隔时间(单位：分钟)", relationId: parentId);
            reader.ReadUInt16(node, "_maxTimespan", "_maxTimespan", "//最大修改时间跨度(单位：分钟)", relationId: parentId);
            // The notify register is the only child node, so it takes index 0.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_notify", "通知寄存器", "->Var", "通知寄存器",
                relationId: parentId, nodeIndex: 0);
        }
    }    
}
