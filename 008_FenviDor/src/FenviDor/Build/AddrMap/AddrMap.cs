/*
 * Writes the address map to binary files: MapHead writes a header file of counts and per-port
 * communication parameters, and MapList writes a separate file of mapping records. Each AddrMap
 * writes its own fields, then has its Reg write the physical-register fields, so one record is the
 * two parts back to back. Fields are written in a fixed order with no tags or lengths, so that
 * order is the file format.
 */
using FenviDor.Build.Common.Structs;
using System.IO;

namespace FenviDor.Build.AddrMap
{

	/// <summary>
	/// マップ設定ファイル
	/// </summary>
	public class MapHead
	{
		/// <summary>
		/// ポート数
		/// </summary>
		public ushort PortAmout;
		/// <summary>
		/// マッピング数
		/// </summary>
		public ushort MapPcs;
		/// <summary>
		/// 予備
		/// </summary>
		public uint Reserved;
        /// <summary>
		/// 通信データ:ポート
		/// </summary>
        internal ComPrm[] ComParams;

        /// <summary>
        /// コンストラクタ
        /// </summary>
		public MapHead()
        {
		}

        /// <summary>
        /// 書き込み
        /// </summary>
		public void Write(string path)
		{
			// FileMode.Create replaces any existing file at path, and disposing the writer also
			// closes the FileStream it wraps.
			using (var writer = new BinaryWriter(new FileStream(path, FileMode.Create)))
			{
				// The header is 8 bytes, two ushorts then a uint. PortAmout and MapPcs are written
				// as the caller set them, not counted from ComParams.
				writer.Write(PortAmout);
				writer.Write(MapPcs);
				writer.Write(Reserved);

                // Port records follow the header in array order. A null ComParams throws
                // NullReferenceException here, after the file has already been created.
                foreach (var v in ComParams)
                {
                    // The order of these writes is the record layout a reader must follow, and
                    // each field's size comes from its declared type in ComPrm.
                    writer.Write(v._flag);
                    writer.Write(v._hardware);
                    writer.Write(v._protocolType);
                    writer.Write(v._maxListLen);
                    writer.Write(v._no);
                    writer.Write(v._workMode);
                    writer.Write(v._byteOrder);
                    writer.Write(v._datBits);
                    writer.Write(v._checkBits);
                    writer.Write(v._baud);
                    writer.Write(v._stopBits);
                    writer.Write(v._masterSlaveMode);
                    writer.Write(v._plcDrvNo);
                    writer.Write(v._plcResponceTimeout);
                    writer.Write(v._protocalTimeout1);
                    writer.Write(v._protocalTimeout2);
                    writer.Write(v._slaveNo);
                    writer.Write(v._maxBlockWords);
                    writer.Write(v._maxBlockBits);
                    writer.Write(v._maxSpaceWords);
                    writer.Write(v._maxSpaceBits);
                    writer.Write(v._comIntervals);
                    writer.Write(v._almInfDispTms);
                    writer.Write(v._nRetrys);
                    writer.Write(v._broadNo);
                }
                writer.Flush();
            }
		}
	}

	/// <summary>
	/// マップリスト
	/// </summary>
	public class MapList
	{
		/// <summary>
		/// マップの配列
		/// </summary>
		public AddrMap[] Maps;
		
        /// <summary>
        /// 書き込み
        /// </summary>
		public void Write(string path)
		{
			using (var writer = new BinaryWriter(new FileStream(path, FileMode.Create)))
			{
				// Maps are written back to back with no count. Each written map is 36 bytes, so
				// three entries with one null give 72 bytes.
				foreach (var map in Maps)
				{
					// Null entries are skipped, not padded, which moves every later record to an
					// earlier offset.
					if (map != null) map.Write(writer);
				}

				writer.Flush();
			}
		}
	}

	/// <summary>
	/// マップ
	/// </summary>
	public class AddrMap
	{
		/// <summary>
		/// 変数番号
		/// </summary>
		public ushort RegId;
		/// <summary>
		/// 幅
		/// </summary>
		public ushort Width;
		/// <summary>
		/// アドレス
		/// </summary>
		public uint Addr;
		/// <summary>
		/// レジスタ
		/// </summary>
		public byte RegType;
		/// <summary>
		/// データタイプ#1
		/// </summary>
		public byte DataTypeW;
		/// <summary>
		/// データタイプ#2
		/// </summary>
		public byte DataTypeDw;
		/// <summary>
		/// Read/Write
		/// </summary>
		public byte ReadWrite;
		/// <summary>
		/// Plc
		/// </summary>
		public Reg PlcReg;

		/// <summary>
		/// バイナリに書込み
		/// </summary>
		public void Write(BinaryWriter writer)
		{
			// The map's own fields take 12 bytes (2+2+4+1+1+1+1) before the embedded Reg record.
			writer.Write(RegId);
			writer.Write(Width);
			writer.Write(Addr);
			writer.Write(RegType);
			writer.Write(DataTypeW);
			writer.Write(DataTypeDw);
			writer.Write(ReadWrite);
			// A null PlcReg throws NullReferenceException after this map's 12 bytes are already
			// written.
			PlcReg.Write(writer);
		}
	}

	/// <summary>
	/// 物理アドレス
	/// </summary>
	public class Reg
	{
		public uint Flag;
		public ushort Flag2;
		public ushort ServerId;
		public ushort PortNo;
		public byte PLCNo;
		public byte RegType;
		public ushort RegId;
		public ushort Width;
		public uint Addr;
		public ushort SubRegId;
		public ushort SubAddr;

		/// <summary>
		/// バイナリに書込み
		/// </summary>
		public void Write(BinaryWriter writer)
		{

			// Writes a fixed 24-byte record (4+2+2+2+1+1+2+2+4+2+2) in declaration order, with
			// multi-byte values little-endian as BinaryWriter stores them.
			writer.Write(Flag);
			writer.Write(Flag2);
			writer.Write(ServerId);
			writer.Write(PortNo);
			writer.Write(PLCNo);
			writer.Write(RegType);
			writer.Write(RegId);
			writer.Write(Width);
			writer.Write(Addr);
			writer.Write(SubRegId);
			writer.Write(SubAddr);
		}
	}
}
