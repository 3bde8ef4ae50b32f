/*
 * Writes fixed-size binary records with BinaryWriter, whose numbers are little-endian.
 * NumericItem, StringItem and AlarmItem each write a 512-byte record made of their header fields,
 * the 24-byte block of their Reg, and zero padding. ItemStr and PortIndex each create a whole file
 * holding a count followed by a list. The byte layout follows the order of the Write calls, not
 * the order of the field declarations, so moving a write changes the file format.
 */
using System.IO;
using System.Net.Sockets;

namespace FenviDor.Hmi.Mqtt.Bin
{
    //数值数据表索引
    public class NumericItem
    {
        public uint Id; //数据ID;
        public ushort ConnType; //通讯连接类型;0
        public ushort ConnNo; //通讯连接编号<开机为默认时:0缺省连接编号;其他编号指定连接;应用程序指定编号为当前连接;其他编号指定连接>;0
        public ushort StationNo; //站点号;
        public ushort DeviceId; //外部设备ID;
        public ushort Length=48;
        public byte EventFlag = 1; //事件触发标志位
        public uint DeadZone; //死区;0
        public byte DeadZoneDataType; //死区中的数据类型;4--char型;5--float型;6--double型,7--INT16;8--UINT16;9--INT32;A--UINT32;B--INT64;C--UINT64

        public Reg Reg;

        public byte DataType; //数据类型+1;1字节有符号数;1--2字节有符号数(INT16);2--4字节有符号数(INT32);3--8字节有符号数(INT64);5--1字节无符号数;6--2字节无符号数(UINT16);7--4字节无符号数(UINT32);8--8字节无符号数(UINT64);;F--8字节浮点数(双精度double);10--32位浮点数(单精度float)
        public ushort CalcuType; //计算类型;00
        public byte ParameterCount; //参数个数;根据具体公式用
        public ulong[] Parameters; //参数1--参数4数组

        public ushort VaribleType; //变量类型;变量类型

        /// <summary>
        /// Writes 50 bytes of data: 20 before Reg, 24 from Reg, then 6 for DataType, CalcuType,
        /// ParameterCount and VaribleType. Reg must be set, or Reg.Write throws.
        /// </summary>
        public void Write(BinaryWriter writer)
        {
            writer.Write(Length);
            writer.Write(Id);
            writer.Write(ConnType);
            writer.Write(ConnNo);
            writer.Write(StationNo);
            writer.Write(DeviceId);
            writer.Write(EventFlag);
            writer.Write(DeadZone);
            writer.Write(DeadZoneDataType);
            Reg.Write(writer);
            writer.Write(DataType);
            writer.Write(CalcuType);
            writer.Write(ParameterCount);
            writer.Write(VaribleType);
            // 50 data bytes plus 462 zero bytes gives 512, so changing the size of any written
            // field needs this count changed to keep the record size.
            int count = 462;
            var ext=new byte[count];
            writer.Write(ext);
        }
    }

    public class StringItem
    {
        public uint Id; //数据ID;
        public ushort ConnType; //通讯连接类型;0
        public ushort ConnNo; //通讯连接编号<开机为默认时:0缺省连接编号;其他编号指定连接;应用程序指定编号为当前连接;其他编号指定连接>;0
        public ushort StationNo; //站点号;
        public ushort DeviceId; //外部设备ID;
        public ushort Length = 48;
        public byte EventFlag = 1; //事件触发标志位
        public ushort StringLength; //自动截掉后的数据区长度,不够size的,就填上由数据区长决定的size
        public ushort Reversed1; //保留两字节
        public byte Reversed2; //保留一字节00	

        public Reg Reg;

        public uint Time; //最小时间间隔(如1秒1次:)32bit以下是上升沿间隔,32bit以上31bit是高低电平间隔	

        /// <summary>
        /// StringLength follows EventFlag, then the reserved bytes, then Reg and Time,
        /// then 464 zero bytes of padding.
        /// </summary>
        public void Write(BinaryWriter writer)
        {
            writer.Write(Length);
            writer.Write(Id);
            writer.Write(ConnType);
            writer.Write(ConnNo);
            writer.Write(this.StationNo);
            writer.Write(this.DeviceId);
            writer.Write(this.EventFlag);
            writer.Write(this.StringLength);
            writer.Write(this.Reversed1);
            writer.Write(this.Reversed2);
            this.Reg.Write(writer);
            writer.Write(this.Time);
            // The fields before the padding total 48 bytes (20 header, 24 Reg and 4 Time), so 464
            // zero bytes make 512.
            int count = 464;
            var ext = new byte[count];
            writer.Write(ext);
        }
    }

    public class AlarmItem
    {
        public uint Id; //数据ID;
        public ushort ConnType; //通讯连接类型;0
        public ushort ConnNo; //通讯连接编号<开机为默认时:0缺省连接编号;其他编号指定连接;应用程序指定编号为当前连接;其他编号指定连接>;0
        public ushort StationNo; //站点号;
        public ushort DeviceId; //外部设备ID;
        public ushort Length = 66;
        public byte EventFlag = 1; //事件触发标志位
        public uint DeadZone; //死区;0
        public byte DeadZoneDataType; //死区中的数据类型;4--char型;5--float型;6--double型,7--INT16;8--UINT16;9--INT32;A--UINT32;B--INT64;C--UINT64

        public Reg Reg;
        public byte Num; //报警个数;每次增加一项报警的时候都要修改以下报警条目数,上面的报警个数和下面的对齐
        public ulong AlarmId; //报警ID;

        /// <summary>
        /// Writes 53 bytes: 20 before Reg, 24 from Reg, then 1 for Num and 8 for AlarmId. The 459
        /// zero bytes bring the record to 512.
        /// </summary>
        public void Write(BinaryWriter writer)
        {
            writer.Write(Length);
            writer.Write(Id);
            writer.Write(ConnType);
            writer.Write(ConnNo);
            writer.Write(StationNo);
            writer.Write(DeviceId);
            writer.Write(EventFlag);
            writer.Write(DeadZone);
            writer.Write(DeadZoneDataType);
            Reg.Write(writer);
            writer.Write(Num);
            writer.Write(AlarmId);
            int count = 459;
            var ext = new byte[count];
            writer.Write(ext);
        }
    }

    /// <summary>
    /// Holds the register block shared by the three record types. Write appends 24 bytes in field
    /// order to the enclosing record's stream, with no length or padding of its own.
    /// </summary>
    public class Reg
    {
        public uint Flag; //标志Id块,标志传输的一些控制信息,3&0xf是使用TCP,4&0xf是UDP
        public ushort Flag2; //0x0100PLC;0x0101触摸屏
        public ushort ServerId; //PLC服务器Id,PLC个数
        public ushort PortNo; //PLC服务器连接的端口号
        public byte PLCNo; //该PLC在服务器PLC数组中的编号
        public byte RegType; //寄存器类型
        public ushort RegId; //地址所在寄存器ID;这个ID需要按照物联网的说明对地址进行一个id,也就是一个字典，
        public ushort Width; //地址宽度;地址占用位宽
        public uint Addr; //地址
        public ushort SubRegId; //子地址所在寄存器的偏移量;逻辑运算等子地址的偏移地址，根据逻辑式来定一个id字典，map中加到该ID列表中去
        public ushort SubAddr; //子地址偏移地址;子地址
      
        public void Write(BinaryWriter writer)
        {
            writer.Write(Flag);
            writer.Write(Flag2);
            writer.Write(ServerId);
            writer.Write(PortNo);
            writer.Write(this.PLCNo);
            writer.Write(RegType);
            writer.Write(RegId);
            writer.Write(Width);
            writer.Write(Addr);
            writer.Write(SubRegId);
            writer.Write(SubAddr);
        }
    }

    public class ItemStr
    {
        public uint Count;
        public uint[] Ids;

        /// <summary>
        /// Creates or overwrites the file, then writes Count followed by each id as 4 bytes. Count
        /// is written as stored, not taken from Ids, so the caller keeps the two in step. Ids must
        /// not be null. Count 2 with ids 7 and 9 gives an 12-byte file.
        /// </summary>
        public void Write(string fileName)
        {
            using (BinaryWriter writer = new BinaryWriter(new FileStream(fileName,FileMode.Create)))
            {
                writer.Write(Count);
                foreach (uint id in Ids)
                {
                    writer.Write(id);
                }
            }
        }

    }

    public class PortIndex
    {
        public ushort DeviceNum;
        public Device[] DeviceInfos;

        /// <summary>
        /// Follows the same pattern as ItemStr, overwriting any existing file. It writes a 2-byte
        /// DeviceNum, then 4 bytes per Device (type, then port), so three devices give 2 + 12 = 14
        /// bytes.
        /// </summary>
        public void Write(string path)
        {
            using (BinaryWriter writer = new BinaryWriter(new FileStream(path, FileMode.Create)))
            {
                writer.Write(DeviceNum);
                foreach (var device in DeviceInfos)
                {
                    device.Write(writer);
                }
            }
        }
    }
    public class Device
    {
        public ushort DeviceType;
        public ushort PortNo;

        public void Write(BinaryWriter writer)
        {
            writer.Write(DeviceType);
            writer.Write(PortNo);
        }
    }
}
