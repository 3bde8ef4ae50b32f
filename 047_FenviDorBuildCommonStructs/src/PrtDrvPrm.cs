/*
 * Reads printer driver settings as a flat run of fixed-width fields and ends with a 64-length name
 * slot. No field is read through relative offsets.
 */
using System.IO;
using FenviDor.Build.Common.Interfaces;
using FenviDor.Build.Common.BaseStructs;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 打印机驱动参数
    /// </summary>
    internal class PrtDrvPrm : StructBase
    {
        public uint _flag;
        public ushort _hardware;
        public ushort _no;
        public ushort _workMode;
        public byte _dataBits;
        public byte _checkBits;
        public uint _baud;
        public byte _stopBits;
        public byte _res1;
        public ushort _res2;
        public char[] _name;


        public PrtDrvPrm()
        {

            _name = new char[64];
        }


        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            // By type width, the fields up to _res2 take 4+2+2+2+1+1+4+1+1+2 = 20 bytes, so _name
            // starts 20 bytes after _flag.
            reader.ReadUInt32(node, "_flag", "_flag");
            reader.ReadUInt16(node, "_hardware", "_hardware");
            reader.ReadUInt16(node, "_no", "_no");
            reader.ReadUInt16(node, "_workMode", "_workMode");
            reader.ReadByte(node, "_dataBits", "_dataBits");
            reader.ReadByte(node, "_checkBits", "_checkBits");
            reader.ReadUInt32(node, "_baud", "_baud");
            reader.ReadByte(node, "_stopBits", "_stopBits");
            // _res1 and _res2 are read to keep _name at its place, and nothing decodes them here.
            reader.ReadByte(node, "_res1", "_res1");
            reader.ReadUInt16(node, "_res2", "_res2");
            reader.ReadString(node, 64, "_name", "_name");
        }
    }
}
