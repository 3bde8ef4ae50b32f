/*
 * Holds the settings of one PLC reached over the Internet: device identity, serial-port and
 * station options, IP address input, port, account data and an OPC UA client part. Load builds a
 * new model from an InternetPLCInfoDto through LoadCore. LoadCore copies the scalars directly and
 * loads each nested part through that part's own Load. Save writes everything back into a
 * caller-supplied DTO, filling nested DTOs in place. Address providers and location managers read
 * the model only through IInternetPLCModel, whose explicit members return these same nested
 * objects.
 */
namespace FenviDor.Hmi.Models.Device.EthernetConnect.InternetPLC
{
    using Torvoto.Annotations;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Data ;
    using FenviDor.Hmi.IPAddressInput;
    using FenviDor.Hmi.Models.Address;
    using FenviDor.Hmi.Models.Data;
    using FenviDor.Hmi.Models.IPAddressInput;
    using FenviDor.Hmi.Models.OPCUA;
    using FenviDor.Hmi.OPCUA;
    using FenviDor.HMIWizard;
    using FenviDor.Models.HMI;
    using FenviDor.OPCUA;
    using System;

    /// <summary>
    /// Nested parts stay null unless they are assigned or the loaded DTO had them, so code reading
    /// this model must allow for null parts.
    /// </summary>
    [Serializable]
    public class InternetPLCModel : ModelBaseModel,
        IInternetPLCModel
    {
        #region Properties

        public Guid DeviceId { get; set; }

        public int COMPortID { get; set; }

        public string COMPortName { get; set; }

        /// <summary>
        /// PLCID is nullable, and a null value passes through Load and Save unchanged.
        /// </summary>
        public int? PLCID { get; set; }

        public string PLCName { get; set; }

        public string DeviceAlias { get; set; }

        public bool UseBroadCast { get; set; }

        public int DefaultStation { get; set; }

        public bool UseAddressStation { get; set; }

        /// <summary>
        /// The station address is kept even when UseAddressStation is false. The flag only decides
        /// whether providers and location managers expose it.
        /// </summary>
        public AddressModel AddressOfStationNo { get; set; }

        public int BoradCastNO { get; set; }

        public PortModel AdvanceSetting { get; set; }

        public IPAddressInputModel IPAddressInputInfo { get; set; }

        public DataModel IPPort { get; set; }

        public AccountAndPasswordModel AccountAndPasswordInfo { get; set; }

        public OPCUAClientModel UAClientInfo { get; set; }

        #endregion

        #region Members of IInternetPLCModel

        /// <summary>
        /// The explicit interface members return the concrete objects typed as interfaces. They
        /// share identity with the class properties, so changes through either view are the same
        /// change.
        /// </summary>
        IIPAddressInputModel IInternetPLCModel.IPAddressInputInfo
        {
            get
            {
                return this.IPAddressInputInfo;
            }
        }

        IDataModel IInternetPLCModel.IPPort
        {
            get
            {
                return this.IPPort;
            }
        }

        IWritableAddress IInternetPLCModel.AddressOfStationNo
        {
            get
            {
                return this.AddressOfStationNo;
            }
        }

        /// <summary>
        /// The interface calls this member AccountAndPassword while the class property is
        /// AccountAndPasswordInfo; both refer to the same object.
        /// </summary>
        IAccountAndPasswordModel IInternetPLCModel.AccountAndPassword
        {
            get
            {
                return AccountAndPasswordInfo;
            }
        }

        /// <summary>
        /// This member is filled from and saved to the DTO member named ClientInfo, not
        /// UAClientInfo.
        /// </summary>
        IOPCUAClientModel IInternetPLCModel.UAClientInfo
        {
            get
            {
                return this.UAClientInfo;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// <para>从 <see cref="InternetPLCInfoDto"/> 加载一个 <see cref="InternetPLCModel"/> 。</para>
        /// </summary>
        /// <param name="internetPLCInfoDto"> 数据传输对象，其中保存了配置信息。 </param>
        /// <returns> <see cref="InternetPLCInfoDto"/> 加载的外网通讯PLC数据模型。 </returns>
        /// <exception cref="System.ArgumentNullException">入参不能为 null。</exception>
        [NotNull]
        public static InternetPLCModel Load([NotNull]InternetPLCInfoDto internetPLCInfoDto)
        {
            if (internetPLCInfoDto == null)
            {
                throw new ArgumentNullException(nameof(internetPLCInfoDto));
            }
            var result = new InternetPLCModel();
            // LoadCore runs on a brand-new instance, so any nested part the DTO lacks stays null
            // instead of keeping an older value.
            result.LoadCore(internetPLCInfoDto);
            return result;
        }

        private void LoadCore([NotNull]InternetPLCInfoDto internetPLCInfoDto)
        {
            // Scalar members are copied unconditionally, so a DTO default such as 0 or false
            // overwrites the model's value.
            this.DeviceId = internetPLCInfoDto.DeviceId;
            this.COMPortID = internetPLCInfoDto.COMPortID;
            this.COMPortName = internetPLCInfoDto.COMPortName;
            this.PLCID = internetPLCInfoDto.PLCID;
            this.PLCName = internetPLCInfoDto.PLCName;
            this.DeviceAlias = internetPLCInfoDto.DeviceAlias;
            this.UseBroadCast = internetPLCInfoDto.UseBroadCast;
            this.DefaultStation = internetPLCInfoDto.DefaultStation;
            this.UseAddressStation = internetPLCInfoDto.UseAddressStation;
            // Each nested part is loaded only when the DTO has it; a null DTO part leaves the
            // model property null.
            if (internetPLCInfoDto.AddressOfStationNo != null)
            {
                this.AddressOfStationNo = AddressModel.Load(internetPLCInfoDto.AddressOfStationNo);
            }

            // BoradCastNO is a plain scalar and is copied even when UseBroadCast is false.
            this.BoradCastNO = internetPLCInfoDto.BoradCastNO;
            if (internetPLCInfoDto.AdvanceSetting != null)
            {
                this.AdvanceSetting = PortModel.Load(internetPLCInfoDto.AdvanceSetting);
            }
            if (internetPLCInfoDto.IPAddressInputInfo != null)
            {
                this.IPAddressInputInfo = IPAddressInputModel.Load(internetPLCInfoDto.IPAddressInputInfo);
            }
            if (internetPLCInfoDto.IPPort != null)
            {
                this.IPPort = DataModel.Load(internetPLCInfoDto.IPPort);
            }
            if (internetPLCInfoDto.AccountAndPasswordInfo != null)
            {
                this.AccountAndPasswordInfo = AccountAndPasswordModel.Load(internetPLCInfoDto.AccountAndPasswordInfo);
            }
            if (internetPLCInfoDto.ClientInfo != null)
            {
                // The OPC UA client part comes from the DTO's ClientInfo member and is stored as
                // UAClientInfo.
                this.UAClientInfo = OPCUAClientModel.Load(internetPLCInfoDto.ClientInfo);
            }
        }

        /// <summary>
        /// 从自身保存到 <see cref="InternetPLCInfoDto"/> 。
        /// </summary>
        /// <param name="internetPLCInfoDto">数据传输对象，其中保存了配置信息。</param>
        /// <exception cref="System.ArgumentNullException">入参不能为 null。</exception>
        public void Save([NotNull]InternetPLCInfoDto internetPLCInfoDto)
        {
            if (internetPLCInfoDto == null)
            {
                throw new ArgumentNullException(nameof(internetPLCInfoDto));
            }

            // Scalars are written back unconditionally, so after Save they match the model
            // exactly.
            internetPLCInfoDto.DeviceId = this.DeviceId;
            internetPLCInfoDto.COMPortID = this.COMPortID;
            internetPLCInfoDto.COMPortName = this.COMPortName;
            internetPLCInfoDto.PLCID = this.PLCID;
            internetPLCInfoDto.PLCName = this.PLCName;
            internetPLCInfoDto.DeviceAlias = this.DeviceAlias;
            internetPLCInfoDto.UseBroadCast = this.UseBroadCast;
            internetPLCInfoDto.DefaultStation = this.DefaultStation;
            internetPLCInfoDto.UseAddressStation = this.UseAddressStation;
            if (this.AddressOfStationNo != null)
            {
                // An existing nested DTO is reused and filled in place, and one is created only
                // when it is missing. For example, a DTO that already holds an AddressInfoDto
                // keeps that object and gets its fields overwritten.
                if (internetPLCInfoDto.AddressOfStationNo == null)
                {
                    internetPLCInfoDto.AddressOfStationNo = new AddressInfoDto();
                }
                this.AddressOfStationNo.Save(internetPLCInfoDto.AddressOfStationNo);
            }

            // Null model parts are skipped, so the DTO keeps whatever nested objects it already
            // had for them.
            internetPLCInfoDto.BoradCastNO = this.BoradCastNO;
            if (this.AdvanceSetting != null)
            {
                if (internetPLCInfoDto.AdvanceSetting == null)
                {
                    internetPLCInfoDto.AdvanceSetting = new PortInfoDto();
                }
                this.AdvanceSetting.Save(internetPLCInfoDto.AdvanceSetting);
            }
            if (this.IPAddressInputInfo != null)
            {
                if (internetPLCInfoDto.IPAddressInputInfo == null)
                {
                    internetPLCInfoDto.IPAddressInputInfo = new IPAddressInputInfoDto();
                }
                this.IPAddressInputInfo.Save(internetPLCInfoDto.IPAddressInputInfo);
            }
            if (this.IPPort != null)
            {
                if (internetPLCInfoDto.IPPort == null)
                {
                    internetPLCInfoDto.IPPort = new DataInfoDto();
                }
                this.IPPort.Save(internetPLCInfoDto.IPPort);
            }
            if (this.AccountAndPasswordInfo != null)
            {
                if (internetPLCInfoDto.AccountAndPasswordInfo == null)
                {
                    internetPLCInfoDto.AccountAndPasswordInfo = new AccountAndPasswordInfoDto();
                }
                this.AccountAndPasswordInfo.Save(internetPLCInfoDto.AccountAndPasswordInfo);
            }
            if (this.UAClientInfo != null)
            {
                // The client part is saved into ClientInfo, the same DTO member that LoadCore
                // reads.
                if (internetPLCInfoDto.ClientInfo == null)
                {
                    internetPLCInfoDto.ClientInfo = new OPCUAClientInfoDto();
                }
                this.UAClientInfo.Save(internetPLCInfoDto.ClientInfo);
            }
        }

        #endregion
    }
}
