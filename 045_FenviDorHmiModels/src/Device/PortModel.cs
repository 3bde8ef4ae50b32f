/*
 * Holds one communication port's settings, such as the attached PLC, station numbers, serial line
 * parameters, timeouts, data ordering and CPU options, and converts them to and from a PortInfoDto
 * record. Load rejects a null record and calls LoadCore, which first upgrades older records in
 * place through a chain of version checks and then copies each field into the model. Save writes
 * the fields back and stamps version 8, so a record saved here passes every upgrade check
 * unchanged on its next load. The two address-station fields are held as AddressModel instances
 * and exposed to IPortModel callers as IWritableAddress.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Models.Address;
using FenviDor.HMIWizard;
using System.Xml.Serialization;

namespace FenviDor.Hmi.Models.Device
{
    /// <summary>
    /// 表示PortModel类
    /// </summary>
    [Serializable]
    public class PortModel : ModelBaseModel, IPortModel
    {
        #region 属性

       
        /// <summary>
        /// 获取或设置 设备ID。
        /// </summary>
        public Guid DeviceId { get; set; }

        /// <summary>
        /// 对应的串口编号
        /// </summary>
        public int PortID { get; set; }

        /// <summary>
        /// 串口描述
        /// </summary>
        public string PortName { get; set; }

        /// <summary>
        ///  获取或设置 是否使用。
        /// </summary>
        public bool IsUsed { get; set; }

        /// <summary>
        ///  获取或设置 串口工作类型。
        /// </summary>
        public ModeType Mode { get; set; }

        /// <summary>
        ///  获取或设置 PLC类型。
        /// </summary>
        public int PLCID { get; set; }

        /// <summary>
        ///  获取或设置 PLC名称。
        /// </summary>
        public string PLCName { get; set; }

        /// <summary>
        ///  获取或设置 设备别名。
        /// </summary>
        public string DeviceAlias { get; set; }
        
        /// <summary>
        ///  获取或设置 是否支持无应答。
        /// </summary>
        public bool UseBroadCast { get; set; }

        /// <summary>
        ///  获取或设置 默认站号。
        /// </summary>
        public int DefaultStation { get; set; }

        /// <summary>
        ///  获取或设置 是否使用变量地址站号。
        /// </summary>
        public bool UseAddressStation { get; set; }

        /// <summary>
        /// 获取或设置 地址库选址变量站号。
        /// </summary>
        public AddressModel AddressStation { get; set; }

        /// <summary>
        /// Explicit interface view of AddressStation typed as IWritableAddress; it returns the same
        /// AddressModel instance, or null when none was loaded or set.
        /// </summary>
        IWritableAddress IPortModel.AddressStation {
            get { return AddressStation; }
        }

        /// <summary>
        ///  获取或设置 是否使用变量地址站号。
        /// </summary>
        public bool UseServiceAddressStation { get; set; }

        /// <summary>
        /// 获取或设置 地址库选址变量站号。
        /// </summary>
        public AddressModel ServiceAddressStation { get; set; }

        /// <summary>
        ///  获取或设置 维修用站号。
        /// </summary>
        public int ServiceStation { get; set; }

        /// <summary>
        ///  获取或设置 广播号。
        /// </summary>
        public int BoradCastNO { get; set; }

        /// <summary>
        ///  获取或设置 通信方式。
        /// </summary>
        public CommunicationType WorkMode { get; set; }

        /// <summary>
        ///  获取或设置 波特率。
        /// </summary>
        public int Baud { get; set; }

        /// <summary>
        /// 获取或设置 Data。
        /// </summary>
        public int DataBits { get; set; }

        /// <summary>
        /// 获取或设置 Stop。
        /// </summary>
        public int StopBits { get; set; }

        /// <summary>
        ///  获取或设置 奇偶。
        /// </summary>
        public ParityTypeDto ParityType { get; set; }

        /// <summary>
        ///  获取或设置 PLC接收超时。
        /// </summary>
        public int PLCResponceTimeout { get; set; }

        /// <summary>
        ///  获取或设置 协议超时1。
        /// </summary>
        public int ProtocolTimeout1 { get; set; }

        /// <summary>
        ///  获取或设置 协议超时2。
        /// </summary>
        public int ProtocolTimeout2 { get; set; }

        /// <summary>
        ///  获取或设置 字中断间隔。
        /// </summary>
        public int WordsBrokeInterval { get; set; }

        /// <summary>
        ///  获取或设置 位中断间隔。
        /// </summary>
        public int BitsBrokeInterval { get; set; }

        /// <summary>
        ///  获取或设置 最大位数。
        /// </summary>
        public int PacketMaxBit { get; set; }

        /// <summary>
        ///  获取或设置 最大位字数。
        /// </summary>
        public int PacketMaxWord { get; set; }

        /// <summary>
        ///  获取或设置 通信间隔。
        /// </summary>
        public int CommunicationInterval { get; set; }

        /// <summary>
        ///  获取或设置 错误消息显示时间。
        /// </summary>
        public int ErrorMessgeDisplayTime { get; set; }

        /// <summary>
        ///  获取或设置 重试次数。
        /// </summary>
        public int RetryTimes { get; set; }

        /// <summary>
        ///  获取或设置 重试方式。
        /// </summary>
        public RetryType RetryType { get; set; }

        /// <summary>
        ///  获取或设置 32位数据存储顺序
        /// </summary>
        public int WordOrder { get; set; }

        /// <summary>
        ///  获取或设置 32位数据存储顺序
        /// </summary>
        public int DWordOrder { get; set; }

        /// <summary>
        ///  获取或设置 32位数据存储顺序
        /// </summary>
        public int FloatOrder { get; set; }

        /// <summary>
        ///  获取或设置 64位数据存储顺序
        /// </summary>
        public int QWordOrder { get; set; }

        /// <summary>
        ///  获取或设置 64位数据存储顺序
        /// </summary>
        public int DoubleOrder { get; set; }

        /// <summary>
        ///  获取或设置 主站站号
        /// </summary>
        public int MasterStationNo { get; set; }

        /// <summary>
        ///  获取或设置 左侧导轨数量，null为未设置
        /// </summary>
        public int? LTSPA { get; set; }

        /// <summary>
        ///  获取或设置 右侧导轨数量，null为未设置
        /// </summary>
        public int? RTSPA { get; set; }

        /// <summary>
        ///  获取或设置 是否启用了CPU设置
        /// </summary>
        public bool CpuSettingEnabled { get; set; }

        /// <summary>
        ///  获取或设置 CPU连接方式，只有当启用了CPU设置时此属性才有效
        /// </summary>
        public CpuConnectionType CpuConnectionType { get; set; }

        /// <summary>
        ///  获取或设置 远程巡检框架序号，只有当启用了CPU设置时此属性才有效
        /// </summary>
        public int CpuBase { get; set; }

        /// <summary>
        ///  获取或设置 远程巡检槽位，只有当启用了CPU设置时此属性才有效
        /// </summary>
        public int CpuSlot { get; set; }

        /// <summary>
        /// 是否有偏移地址
        /// </summary>
        public bool HasShiftStartAddress { get; set; }

        /// <summary>
        /// 偏移起始基地址
        /// </summary>
        public int BaseAddressNo { get; set; }

        /// <summary>
        /// 获取或设置 是否使用地址映射
        /// </summary>
        public bool UseAddrMap { get; set; }

        /// <summary>
        /// Same pattern as the AddressStation view, applied to the service address station.
        /// </summary>
        IWritableAddress IPortModel.ServiceAddressStation {
            get { return ServiceAddressStation; }
        }
        #endregion

        #region Load,Save

        /// <summary>
        /// 加载端口的数据。
        /// <para>
        /// 示例：<br />
        /// <code language="CS">
        /// var portModel = PortModel.Load(dto);
        /// </code>
        /// <br />
        /// <code language="VB">
        /// Dim portModel = PortModel.Load(dto)
        /// </code>
        /// </para>
        /// </summary>
        /// <param name="portInfoDto">端口Dto。</param>
        /// <returns>端口模型。</returns>
        [NotNull]
        public static PortModel Load(PortInfoDto portInfoDto) {
            // Guard before LoadCore. The record passed in is edited by the upgrade steps, so a
            // caller that still needs the raw stored values has to copy them first.
            if (portInfoDto == null) {
                throw new ArgumentNullException("portInfoDto");
            }
            var model = new PortModel();
            model.LoadCore(portInfoDto);
            return model;
        }

        /// <summary>
        /// Upgrade steps run in ascending version order and each one edits the record, so a
        /// version-0 record passes through all of them before the copy. A version-4 record skips
        /// the first four steps and gets only the base-address and order-flip steps, while records
        /// at version 7 or 8 are copied unchanged.
        /// </summary>
        private void LoadCore(PortInfoDto portInfoDto) {
            // Pre-version-1 records get initial Word, DWord and Float order values chosen by
            // PLCName: an upper-cased name containing the literal below gets 0 for all three, and
            // any other name gets 1, 3 and 3. PLCName must be non-null here, since ToUpper is
            // called on it.
            if (portInfoDto.Version < 1) {
                if (portInfoDto.PLCName.ToUpper().Contains("SIEMENS")) {
                    portInfoDto.WordOrder = 0;
                    portInfoDto.DWordOrder = 0;
                    portInfoDto.FloatOrder = 0;
                }
                else {
                    portInfoDto.WordOrder = 1;
                    portInfoDto.DWordOrder = 3;
                    portInfoDto.FloatOrder = 3;
                }
            }
            // Records before version 2 get master station number 1 regardless of PLC.
            if (portInfoDto.Version < 2) {
                portInfoDto.MasterStationNo = 1;
            }
            // Before version 3, the LTSPA and RTSPA counts are set to 4096 only for PLCID 451 and
            // cleared to null, meaning unset, for every other PLC.
            if (portInfoDto.Version < 3) {
                if (portInfoDto.PLCID == 451) {
                    portInfoDto.LTSPA = 4096;
                    portInfoDto.RTSPA = 4096;
                }
                else {
                    portInfoDto.LTSPA = null;
                    portInfoDto.RTSPA = null;
                }
            }
            // Before version 4, PLCID 454 gets CPU settings turned on with a backplane connection,
            // base 0 and slot 1. Other PLCs only have the flag cleared, and their CPU fields stay
            // as the record had them.
            if (portInfoDto.Version < 4) {
                if (portInfoDto.PLCID == 454) {
                    portInfoDto.CpuSettingEnabled = true;
                    portInfoDto.CpuConnectionType = CpuConnectionTypeDto.BackPlane;
                    portInfoDto.CpuBase = 0;
                    portInfoDto.CpuSlot = 1;
                }
                else {
                    portInfoDto.CpuSettingEnabled = false;
                }
            }
            // This check uses <= so version-5 records are also revisited: the five listed PLCIDs
            // get a base-address offset starting at 1, and every other PLC gets none with base 0.
            if (portInfoDto.Version <= 5) {
                if (portInfoDto.PLCID == 5
                    || portInfoDto.PLCID == 4
                    || portInfoDto.PLCID == 50
                    || portInfoDto.PLCID == 400
                    || portInfoDto.PLCID == 415)
                {
                    portInfoDto.HasBaseAddress = true;
                    portInfoDto.BaseAddressNo = 1;
                }
                else {
                    portInfoDto.HasBaseAddress = false;
                    portInfoDto.BaseAddressNo = 0;
                }
            }
            // Before version 7 the three orders are flipped as 1 - x for WordOrder and 3 - x for
            // the other two. Traced from version 0, a non-matching PLC name yields 1, 3, 3 and
            // then 0, 0, 0, while a matching name yields 0, 0, 0 and then 1, 3, 3. QWordOrder and
            // DoubleOrder are not touched by any upgrade step.
            if (portInfoDto.Version < 7) {
                portInfoDto.WordOrder = 1 - portInfoDto.WordOrder;
                portInfoDto.DWordOrder = 3 - portInfoDto.DWordOrder;
                portInfoDto.FloatOrder = 3 - portInfoDto.FloatOrder;
            }

            // With the record upgraded, fields are copied one to one, enum values through FromDto
            // conversions; ParityType is kept as the DTO type itself.
            DeviceId = portInfoDto.DeviceId;
            PortID = portInfoDto.PortID;
            PortName = portInfoDto.PortName;
            IsUsed = portInfoDto.IsUsed;
            Mode = portInfoDto.Mode.FromDto();
            PLCID = portInfoDto.PLCID;
            PLCName = portInfoDto.PLCName;
            DeviceAlias = portInfoDto.DeviceAlias;
            UseBroadCast = portInfoDto.UseBroadCast;
            DefaultStation = portInfoDto.DefaultStation;
            UseAddressStation = portInfoDto.UseAddressStation;
            // A missing address station in the record leaves the model's property null rather than
            // creating an empty AddressModel; the service station below follows the same rule.
            if (portInfoDto.AddressStation != null) {
               AddressStation = AddressModel.Load(portInfoDto.AddressStation);
            }
            UseServiceAddressStation = portInfoDto.UseServiceAddressStation;
            if (portInfoDto.ServiceAddressStation != null) {
               ServiceAddressStation = AddressModel.Load(portInfoDto.ServiceAddressStation);
            }
            ServiceStation = portInfoDto.ServiceStation;
            BoradCastNO = portInfoDto.BoradCastNO;
            WorkMode = portInfoDto.WorkMode.FromDto();
            Baud = portInfoDto.Baud;
            DataBits = portInfoDto.DataBits;
            StopBits = portInfoDto.StopBits;
            ParityType = portInfoDto.ParityType;
            PLCResponceTimeout = portInfoDto.PLCResponceTimeout;
            ProtocolTimeout1 = portInfoDto.ProtocolTimeout1;
            ProtocolTimeout2 = portInfoDto.ProtocolTimeout2;
            WordsBrokeInterval = portInfoDto.WordsBrokeInterval;
            BitsBrokeInterval = portInfoDto.BitsBrokeInterval;
            PacketMaxBit = portInfoDto.PacketMaxBit;
            PacketMaxWord = portInfoDto.PacketMaxWord;
            CommunicationInterval = portInfoDto.CommunicationInterval;
            ErrorMessgeDisplayTime = portInfoDto.ErrorMessgeDisplayTime;
            RetryTimes = portInfoDto.RetryTimes;
            RetryType = portInfoDto.RetryType.FromDto();
            // These order values are the ones produced by the upgrade steps above, which can
            // differ from what the stored record originally held.
            WordOrder = portInfoDto.WordOrder;
            DWordOrder = portInfoDto.DWordOrder;
            FloatOrder = portInfoDto.FloatOrder;
            QWordOrder = portInfoDto.QWordOrder;
            DoubleOrder = portInfoDto.DoubleOrder;
            MasterStationNo = portInfoDto.MasterStationNo;
            LTSPA = portInfoDto.LTSPA;
            RTSPA = portInfoDto.RTSPA;
            CpuSettingEnabled = portInfoDto.CpuSettingEnabled;
            // CPU connection type, base and slot are read only when the feature is enabled;
            // otherwise the model keeps its defaults for them.
            if (portInfoDto.CpuSettingEnabled) {
                CpuConnectionType = portInfoDto.CpuConnectionType.FromDto();
                CpuBase = portInfoDto.CpuBase;
                CpuSlot = portInfoDto.CpuSlot;
            }
            // The record's HasBaseAddress flag feeds HasShiftStartAddress; the names differ, but
            // Save writes it back to the same record field.
            HasShiftStartAddress = portInfoDto.HasBaseAddress;
            BaseAddressNo = portInfoDto.BaseAddressNo;
            UseAddrMap = portInfoDto.UseAddrMap;
        }

        /// <summary>
        /// 保存端口的数据。
        /// <para>
        /// 示例：<br />
        /// <code language="CS">
        /// portModel.Save(dto);
        /// </code>
        /// <br />
        /// <code language="VB">
        /// portModel.Save(dto)
        /// </code>
        /// </para>
        /// </summary>
        /// <param name="portInfoDto">端口Dto。</param>
        public void Save(PortInfoDto portInfoDto) {
            if (portInfoDto == null) {
                throw new ArgumentNullException("portInfoDto");
            }
            // Fields are written back with the same mapping LoadCore reads, with enums converted
            // through ToDto.
            portInfoDto.DeviceId = DeviceId;
            portInfoDto.PortID = PortID;
            portInfoDto.PortName = PortName;
            portInfoDto.IsUsed = IsUsed;
            portInfoDto.Mode = Mode.ToDto();
            portInfoDto.PLCID = PLCID;
            portInfoDto.PLCName = PLCName;
            portInfoDto.DeviceAlias = DeviceAlias;
            portInfoDto.UseBroadCast = UseBroadCast;
            portInfoDto.DefaultStation = DefaultStation;
            portInfoDto.UseAddressStation = UseAddressStation;
            // An existing nested AddressInfoDto is reused and filled in place, and a new one is
            // created only when absent. A null model value leaves whatever the record already
            // held, and the service station below follows the same create-or-reuse rule.
            if (AddressStation != null) {
                if (portInfoDto.AddressStation == null) {
                    portInfoDto.AddressStation = new FenviDor.Models.HMI.AddressInfoDto();
                }
                AddressStation.Save(portInfoDto.AddressStation);
            }
            portInfoDto.UseServiceAddressStation = UseServiceAddressStation;
            if (ServiceAddressStation != null) {
                if (portInfoDto.ServiceAddressStation == null) {
                    portInfoDto.ServiceAddressStation = new FenviDor.Models.HMI.AddressInfoDto();
                }
                ServiceAddressStation.Save(portInfoDto.ServiceAddressStation);
            }
            portInfoDto.ServiceStation = ServiceStation;
            portInfoDto.BoradCastNO = BoradCastNO;
            portInfoDto.WorkMode = WorkMode.ToDto();
            portInfoDto.Baud = Baud;
            portInfoDto.DataBits = DataBits;
            portInfoDto.StopBits = StopBits;
            portInfoDto.ParityType = ParityType;
            portInfoDto.PLCResponceTimeout = PLCResponceTimeout;
            portInfoDto.ProtocolTimeout1 = ProtocolTimeout1;
            portInfoDto.ProtocolTimeout2 = ProtocolTimeout2;
            portInfoDto.WordsBrokeInterval = WordsBrokeInterval;
            portInfoDto.BitsBrokeInterval = BitsBrokeInterval;
            portInfoDto.PacketMaxBit = PacketMaxBit;
            portInfoDto.PacketMaxWord = PacketMaxWord;
            portInfoDto.CommunicationInterval = CommunicationInterval;
            portInfoDto.ErrorMessgeDisplayTime = ErrorMessgeDisplayTime;
            portInfoDto.RetryTimes = RetryTimes;
            portInfoDto.RetryType = RetryType.ToDto();
            portInfoDto.WordOrder = WordOrder;
            portInfoDto.DWordOrder = DWordOrder;
            portInfoDto.FloatOrder = FloatOrder;
            portInfoDto.QWordOrder = QWordOrder;
            portInfoDto.DoubleOrder = DoubleOrder;
            portInfoDto.MasterStationNo = MasterStationNo;
            portInfoDto.LTSPA = LTSPA;
            portInfoDto.RTSPA = RTSPA;
            portInfoDto.CpuSettingEnabled = CpuSettingEnabled;
            // With CPU settings off, the record's CPU type, base and slot keep their previous
            // contents, and LoadCore ignores them because it reads them only when the flag is set.
            if (CpuSettingEnabled) {
                portInfoDto.CpuConnectionType = CpuConnectionType.ToDto();
                portInfoDto.CpuBase = CpuBase;
                portInfoDto.CpuSlot = CpuSlot;
            }
            portInfoDto.BaseAddressNo = BaseAddressNo;
            portInfoDto.HasBaseAddress = HasShiftStartAddress;
            portInfoDto.UseAddrMap = UseAddrMap;

            // Version 8 is above every upgrade threshold in LoadCore, so a record saved here is
            // read back without any of its fields being rewritten.
            portInfoDto.Version = 8; 
        }

        #endregion
    }
}
