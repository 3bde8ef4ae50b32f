/*
 * Editable model of the sampling properties. It covers the description, the start and smart
 * addresses, pause and clear control, open-window activation, mode, cycle and unit, trigger
 * condition, history saving, the CSVV header format and two flags. Load rejects a null DTO and
 * hands off to LoadCore, which first upgrades an older DTO by its Version and then copies or loads
 * each part, skipping parts that are null. Save writes back into a DTO the caller supplies,
 * creating any missing part DTO before the part model fills it, and sets Version to 4 at the end.
 * The explicit interface members return the same objects through read-only interface types.
 */
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.TriggerConditions;
using FenviDor.Components;

namespace FenviDor.Hmi.Models.Configurations.DataSample
{
    using System;
    using Torvoto.Annotations;
    using FenviDor.HMI;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Configurations;
    using FenviDor.Hmi.Configurations.DataSample;
    using FenviDor.Models.HMI;
    using FenviDor.Hmi.TriggerConditions;

    /// <summary>
    /// 数据采样属性编辑模型。
    /// </summary>
    [Serializable]
    public class DataSamplePropertyModel : ModelBaseModel, IDataSamplePropertyModel
    {
        # region 属性

        /// <summary>
        /// 获取或设置描述。
        /// </summary>
        public String Description { get; set; }

        /// <summary>
        /// 获取或设置采样开始地址。
        /// </summary>
        public AddressModel StartingAddress { get; set; }

        /// <summary>
        /// 获取或设置新采样开始地址 暂用于绑定主地址
        /// </summary>
        public AddressData NewStartingAddress { get; set; }
        /// <summary>
        /// 获取或设置字地址。
        /// </summary>
        public AddressModel WordSmartAddress { get; set; }

        /// <summary>
        /// 获取或设置位地址。
        /// </summary>
        public AddressModel BitSmartAddress { get; set; }

        /// <summary>
        /// 获取或设置是否暂存控制。
        /// </summary>
        /// <value>是否暂存控制。</value>
        public Boolean IsPauseControl { get; set; }

        /// <summary>
        /// 获取或设置是否清空控制。
        /// </summary>
        /// <value>是否清空控制。</value>
        public Boolean IsClearControl { get; set; }

        /// <summary>
        /// 获取或设置暂存控制地址。
        /// </summary>
        public AddressModel PauseAddress { get; set; }

        /// <summary>
        /// 获取或设置清空控制地址。
        /// </summary>
        public AddressModel ClearAddress { get; set; }

        /// <summary>
        /// 获取或设置是否随窗口启用。
        /// </summary>
        public Boolean IsValidOnOpenWindow { get; set; }

        /// <summary>
        /// 获取或设置随窗启用编号。
        /// </summary>
        public Guid EffectiveWindowsId { get; set; }

        /// <summary>
        /// 获取或设置数据采样模式。
        /// </summary>
        public DataSampleMode DataSampleMode { get; set; }

        /// <summary>
        /// 获取或设置数据采样周期。
        /// </summary>
        public UInt32 DataSampleCycle { get; set; }

        /// <summary>
        /// 获取或设置数据采样单位。
        /// </summary>
        public FenviDor.Hmi.Configurations.DataSampleUnit DataSampleUnit { get; set; }

        /// <summary>
        /// 获取或设置触发条件。
        /// </summary>
        public TriggerConditionModel TriggerConditionInfo { get; set; }

        /// <summary>
        /// 获取或设置历史数据保存。
        /// </summary>
        public HistoryDataSaveModel HistoryDataSaveInfo { get; set; }

        /// <summary>
        /// 获取或设置CSVV自定义格式。
        /// </summary>
        public CustomizeHeaderModel CSVVHeaderFormatInfos { get; set; }

        /// <summary>
        /// 获取或设置是否使用通讯索引地址
        /// </summary>
        public Boolean UseSerialAddress { get; set; }

        /// <summary>
        /// 获取或设置是否使用强制生成安全选项
        /// </summary>
        public Boolean IsForceBuild { get; set; }

        /// <summary>
        /// 获取采样开始地址。
        /// </summary>
        IWritableAddress IDataSamplePropertyModel.StartingAddress
        {
            get
            {
                // This returns the same AddressModel instance, so readers through the interface
                // see later edits. It is null if the DTO had no starting address, and the other
                // interface members below behave the same way.
                return this.StartingAddress;
            }
        }

        /// <summary>
        /// 获取字地址。
        /// </summary>
        IWritableAddress IDataSamplePropertyModel.WordSmartAddress
        {
            get
            {
                return this.WordSmartAddress;
            }
        }

        /// <summary>
        /// 获取位地址。
        /// </summary>
        IWritableAddress IDataSamplePropertyModel.BitSmartAddress
        {
            get
            {
                return this.BitSmartAddress;
            }
        }

        /// <summary>
        /// 获取暂存控制地址。
        /// </summary>
        IWritableAddress IDataSamplePropertyModel.PauseAddress
        {
            get
            {
                return this.PauseAddress;
            }
        }

        /// <summary>
        /// 获取清空控制地址。
        /// </summary>
        IWritableAddress IDataSamplePropertyModel.ClearAddress
        {
            get
            {
                return this.ClearAddress;
            }
        }

        /// <summary>
        /// 获取触发条件。
        /// </summary>
        ITriggerConditionModel IDataSamplePropertyModel.TriggerConditionInfo
        {
            get
            {
                return this.TriggerConditionInfo;
            }
        }

        /// <summary>
        /// 获取历史数据保存。
        /// </summary>
        IHistoryDataSaveModel IDataSamplePropertyModel.HistoryDataSaveInfo
        {
            get
            {
                return this.HistoryDataSaveInfo;
            }
        }

        # endregion

        # region 公共静态方法

        /// <summary>
        /// 加载数据采样属性编辑模型。
        /// </summary>
        /// <param name="dataSamplePropertyInfoDto">数据采样属性数据传输对象。</param>
        /// <returns>数据采样属性编辑模型。</returns>
        [NotNull]
        public static DataSamplePropertyModel Load(DataSamplePropertyInfoDto dataSamplePropertyInfoDto)
        {
            if (dataSamplePropertyInfoDto == null)
            {
                throw new ArgumentNullException("dataSamplePropertyInfoDto");
            }

            DataSamplePropertyModel ret = new DataSamplePropertyModel();
            // LoadCore is private and called only from here, so the version upgrades and field
            // loading run once, on a newly built model.
            ret.LoadCore(dataSamplePropertyInfoDto);
            return ret;
        }

        /// <summary>
        /// 核心加载方法。
        /// </summary>
        /// <param name="dataSamplePropertyInfoDto">数据采样属性数据传输对象。</param>
        private void LoadCore(DataSamplePropertyInfoDto dataSamplePropertyInfoDto)
        {
            // The upgrade steps run before any field is read and change the caller's DTO in place.
            // Each threshold is checked on its own, so a version 0 DTO passes through all three.
            if (dataSamplePropertyInfoDto.Version < 1)
            {
                // For DTOs older than version 1, UseSerialAddress becomes true, overriding
                // whatever value the DTO held.
                dataSamplePropertyInfoDto.UseSerialAddress = true;
            }
            if (dataSamplePropertyInfoDto.Version < 2)
            {
                // For DTOs below version 2, IsForceBuild is set to false regardless of its stored
                // value.
                dataSamplePropertyInfoDto.IsForceBuild = false;
            }
            // Below version 4, a Days limit is rewritten as an Items limit. For example, a version
            // 3 DTO set to Days ends up with Items, MaxLimit 7 and IsAutoDelete true. Other limit
            // types and a null history part are left unchanged.
            if (dataSamplePropertyInfoDto.Version < 4 &&
                dataSamplePropertyInfoDto.HistoryDataSaveInfo != null &&
                dataSamplePropertyInfoDto.HistoryDataSaveInfo.HistoryDataSaveLimitType == HistoryDataSaveLimitTypeDto.Days)
            {
                dataSamplePropertyInfoDto.HistoryDataSaveInfo.HistoryDataSaveLimitType = HistoryDataSaveLimitTypeDto.Items;
                dataSamplePropertyInfoDto.HistoryDataSaveInfo.MaxLimit = 7;
                dataSamplePropertyInfoDto.HistoryDataSaveInfo.IsAutoDelete = true;
            }
            Description = dataSamplePropertyInfoDto.Description;

            if (dataSamplePropertyInfoDto.StartingAddress != null)
            {
                // The same DTO address feeds both properties: StartingAddress through
                // AddressModel.Load, and NewStartingAddress through ToNewAddress. Save writes back
                // only StartingAddress, and a null DTO address leaves both null.
                StartingAddress = AddressModel.Load(dataSamplePropertyInfoDto.StartingAddress);

                NewStartingAddress = new AddressData(dataSamplePropertyInfoDto.StartingAddress.ToNewAddress());
            }

            if (dataSamplePropertyInfoDto.WordSmartAddress != null)
            {
                WordSmartAddress = AddressModel.Load(dataSamplePropertyInfoDto.WordSmartAddress);
            }

            if (dataSamplePropertyInfoDto.BitSmartAddress != null)
            {
                BitSmartAddress = AddressModel.Load(dataSamplePropertyInfoDto.BitSmartAddress);
            }

            // The two flags are copied whether or not their addresses exist, so a flag can be true
            // while PauseAddress or ClearAddress is null.
            IsPauseControl = dataSamplePropertyInfoDto.IsPauseControl;
            IsClearControl = dataSamplePropertyInfoDto.IsClearControl;

            if (dataSamplePropertyInfoDto.PauseAddress != null)
            {
                PauseAddress = AddressModel.Load(dataSamplePropertyInfoDto.PauseAddress);
            }

            if (dataSamplePropertyInfoDto.ClearAddress != null)
            {
                ClearAddress = AddressModel.Load(dataSamplePropertyInfoDto.ClearAddress);
            }

            // EffectiveWindowsId is copied even when IsValidOnOpenWindow is false; nothing in this
            // class ties the two together.
            IsValidOnOpenWindow = dataSamplePropertyInfoDto.IsValidOnOpenWindow;
            EffectiveWindowsId = dataSamplePropertyInfoDto.EffectiveWindowsId;
            // Mode and unit go through FromDto here and ToDto in Save, so a new enum value needs
            // both directions extended.
            DataSampleMode = dataSamplePropertyInfoDto.DataSampleMode.FromDto();
            DataSampleCycle = dataSamplePropertyInfoDto.DataSampleCycle;
            DataSampleUnit = dataSamplePropertyInfoDto.DataSampleUnit.FromDto();
            // The trigger condition, history saving and CSVV header parts load only when present.
            // A missing part leaves its property null rather than holding a default model.
            if (dataSamplePropertyInfoDto.TriggerConditionInfo != null)
            {
                TriggerConditionInfo = TriggerConditionModel.Load(dataSamplePropertyInfoDto.TriggerConditionInfo);
            }

            if (dataSamplePropertyInfoDto.HistoryDataSaveInfo != null)
            {
                // History data is read after the upgrade above, so an old Days limit arrives here
                // already converted to Items with a limit of 7.
                HistoryDataSaveInfo = HistoryDataSaveModel.Load(dataSamplePropertyInfoDto.HistoryDataSaveInfo);
            }

            // These flags are read after the upgrade steps, so for an old DTO they hold the
            // defaults set there, not the stored values.
            UseSerialAddress = dataSamplePropertyInfoDto.UseSerialAddress;
            IsForceBuild = dataSamplePropertyInfoDto.IsForceBuild;
            if (dataSamplePropertyInfoDto.CSVVHeaderFormatInfos!=null)
            {
                CSVVHeaderFormatInfos = CustomizeHeaderModel.Load(dataSamplePropertyInfoDto.CSVVHeaderFormatInfos);
            }
        }

        # endregion

        # region 公共非静态方法

        /// <summary>
        /// 保存数据采样属性数据传输对象。
        /// </summary>
        /// <param name="dataSamplePropertyInfoDto">数据采样属性数据传输对象。</param>
        public void Save(DataSamplePropertyInfoDto dataSamplePropertyInfoDto)
        {
            if (dataSamplePropertyInfoDto == null)
            {
                throw new ArgumentNullException("dataSamplePropertyInfoDto");
            }

            dataSamplePropertyInfoDto.Description = Description;

            // Existing part DTOs are reused and filled in place, and a new AddressInfoDto is made
            // only when the slot is null. A null model part leaves the DTO's part untouched, so a
            // value from an earlier save into the same DTO survives.
            if (StartingAddress != null)
            {
                if (dataSamplePropertyInfoDto.StartingAddress == null)
                {
                    dataSamplePropertyInfoDto.StartingAddress = new AddressInfoDto();
                }

                this.StartingAddress.Save(dataSamplePropertyInfoDto.StartingAddress);
            }

            if (WordSmartAddress != null)
            {
                if (dataSamplePropertyInfoDto.WordSmartAddress == null)
                {
                    dataSamplePropertyInfoDto.WordSmartAddress = new AddressInfoDto();
                }

                this.WordSmartAddress.Save(dataSamplePropertyInfoDto.WordSmartAddress);
            }

            if (BitSmartAddress != null)
            {
                if (dataSamplePropertyInfoDto.BitSmartAddress == null)
                {
                    dataSamplePropertyInfoDto.BitSmartAddress = new AddressInfoDto();
                }

                this.BitSmartAddress.Save(dataSamplePropertyInfoDto.BitSmartAddress);
            }

            // Like in Load, the flags are written independently of whether PauseAddress or
            // ClearAddress is set.
            dataSamplePropertyInfoDto.IsPauseControl = IsPauseControl;
            dataSamplePropertyInfoDto.IsClearControl = IsClearControl;

            if (PauseAddress != null)
            {
                if (dataSamplePropertyInfoDto.PauseAddress == null)
                {
                    dataSamplePropertyInfoDto.PauseAddress = new AddressInfoDto();
                }

                this.PauseAddress.Save(dataSamplePropertyInfoDto.PauseAddress);
            }

            if (this.ClearAddress != null)
            {
                if (dataSamplePropertyInfoDto.ClearAddress == null)
                {
                    dataSamplePropertyInfoDto.ClearAddress = new AddressInfoDto();
                }

                this.ClearAddress.Save(dataSamplePropertyInfoDto.ClearAddress);
            }

            dataSamplePropertyInfoDto.IsValidOnOpenWindow = IsValidOnOpenWindow;
            dataSamplePropertyInfoDto.EffectiveWindowsId = EffectiveWindowsId;
            // The ToDto calls mirror the FromDto conversions in LoadCore.
            dataSamplePropertyInfoDto.DataSampleMode = DataSampleMode.ToDto();
            dataSamplePropertyInfoDto.DataSampleCycle = DataSampleCycle;
            dataSamplePropertyInfoDto.DataSampleUnit = DataSampleUnit.ToDto();

            // The trigger condition and history parts follow the same create-if-missing rule as
            // the addresses. The HistoryDataSaveInfo written here keeps its Days limit when read
            // back.
            if (TriggerConditionInfo != null)
            {
                if (dataSamplePropertyInfoDto.TriggerConditionInfo == null)
                {
                    dataSamplePropertyInfoDto.TriggerConditionInfo = new TriggerConditionInfoDto();
                }

                this.TriggerConditionInfo.Save(dataSamplePropertyInfoDto.TriggerConditionInfo);
            }

            if (HistoryDataSaveInfo != null)
            {
                if (dataSamplePropertyInfoDto.HistoryDataSaveInfo == null)
                {
                    dataSamplePropertyInfoDto.HistoryDataSaveInfo = new HistoryDataSaveInfoDto();
                }

                this.HistoryDataSaveInfo.Save(dataSamplePropertyInfoDto.HistoryDataSaveInfo);
            }

            dataSamplePropertyInfoDto.UseSerialAddress = UseSerialAddress;
            dataSamplePropertyInfoDto.IsForceBuild = IsForceBuild;

            // The same rule applies to the header format: a null CSVVHeaderFormatInfos leaves any
            // header format already in the DTO unchanged.
            if (CSVVHeaderFormatInfos!=null)
            {
                if (dataSamplePropertyInfoDto.CSVVHeaderFormatInfos==null)
                {
                    dataSamplePropertyInfoDto.CSVVHeaderFormatInfos=new CustomizeHeaderInfoDto();
                }
                CSVVHeaderFormatInfos.Save(dataSamplePropertyInfoDto.CSVVHeaderFormatInfos);
            }
            // Version is set last, to 4. Load applies the MaxDate conversion only to versions below
            // 4, so data written here keeps its history limit.
            dataSamplePropertyInfoDto.Version = 4;
        }

        # endregion
    }
}
