/*
 * Holds the history-data saving settings and converts them to and from HistoryDataSaveInfoDto
 * records. Load checks the record for null. LoadCore then upgrades older records in place
 * according to their Version number, may force the save target to HMI based on the local device's
 * configuration, and copies each field into the model. Along the way it builds address,
 * database-operation and file-manager models from the record's parts. Save writes the fields back
 * into a record supplied by the caller, reuses nested address records where they already exist,
 * and stamps Version 6. The explicit interface members expose the concrete parts through the
 * IHistoryDataSaveModel interface types.
 */
namespace FenviDor.Hmi.Models
{
    using System;

    using Torvoto.Annotations;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Device;
    using FenviDor.Hmi.Models.Address;
    using FenviDor.Hmi.Models.Components.Parts.DbOperation;
    using FenviDor.Hmi.Models.Components.Parts.CustomFileManager;
    using FenviDor.Hmi.Services;
    using FenviDor.Models.HMI;

    /// <summary>
    /// 历史数据保存 设置 的Model
    /// </summary>
    [Serializable]
    public class HistoryDataSaveModel : ModelBaseModel, IHistoryDataSaveModel
    {
        /// <summary>
        /// 设定保存数据保存地点
        /// </summary>
        /// <value>
        /// 数据保存地点。
        /// </value>
        public HistoryDataSaveTarget Target
        {
            get;
            set;
        }

        /// <summary>
        /// 设定保存文件夹
        /// </summary>
        /// <value>
        /// 保存文件夹。
        /// </value>
        public string SubDirectoryName
        {
            get;
            set;
        }

        /// <summary>
        /// 设定最大上限
        /// </summary>
        /// <value>
        /// 最大上限。
        /// </value>
        public uint MaxLimit
        {
            get;
            set;
        }

        /// <summary>
        /// 是否超过回升上限
        /// </summary>
        /// <value>
        /// <c>true</c>，超过回升上限； otherwise <c>false</c>。
        /// </value>
        public bool IsLeavingsLimit
        {
            get;
            set;
        }

        /// <summary>
        /// 设置回升上限
        /// </summary>
        /// <value>
        /// 回升上限。
        /// </value>
        public uint LeavingsLimit
        {
            get;
            set;
        }

        /// <summary>
        /// 设定缓冲区
        /// </summary>
        /// <value>
        /// 缓冲区动作。
        /// </value>
        public HistoryDataCacheAction CacheAction
        {
            get;
            set;
        }

        /// <summary>
        /// 设定警报数据
        /// </summary>
        /// <value>
        /// 警报数据。
        /// </value>
        public AddressModel WarningRegister
        {
            get;
            set;
        }

        /// <summary>
        /// 是否使用清除数据
        /// </summary>
        /// <value>
        /// <c>true</c>，使用清除数据； otherwise <c>false</c>。
        /// </value>
        public bool IsCleanRegister
        {
            get;
            set;
        }

        /// <summary>
        /// 设定清除数据
        /// </summary>
        /// <value>
        /// 清除数据
        /// </value>
        public AddressModel CleanRegister
        {
            get;
            set;
        }

        /// <summary>
        /// 设定自动暂存
        /// </summary>
        /// <value>
        /// 自动暂存
        /// </value>
        public bool IsAutoSuspend
        {
            get;
            set;
        }

        /// <summary>
        /// 设定最大内存
        /// </summary>
        /// <value>
        /// 最大内存
        /// </value>
        public int MaxMemory
        {
            get;
            set;
        }

        /// <summary>
        /// 是否另存为Csv格式
        /// </summary>
        /// <value>
        /// <c>true</c>，另存为Csv格式； otherwise <c>false</c>。
        /// </value>
        public bool IsSaveAsCsv
        {
            get;
            set;
        }

        /// <summary>
        /// 保存数据的最大容量类型
        /// </summary>
        public HistoryDataSaveLimitType HistoryDataSaveLimitType
        {
            get;
            set;
        }

        /// <summary>
        /// 条目保存最大数量
        /// </summary>
        public int MaxItems 
        {
            get;
            set;
        }

        /// <summary>
        /// 是否自动删除
        /// </summary>
        public bool IsAutoDelete
        {
            get;
            set;
        }

        /// <summary>
        /// 是否保存发生次数
        /// </summary>
        public bool SaveEventCount
        {
            get;
            set;
        }

        /// <summary>
        /// 数据库操作设定
        /// </summary>
        public DbOperationData DbOperationData
        {
            get;
            set;
        }

        /// <summary>
        /// 删除方式
        /// </summary>
        public GroupDeleteType DeleteType
        {
            get;
            set;
        }

        /// <summary>
        /// 文件管理
        /// </summary>
        public FileManagerData FileManagerData
        {
            get;
            set;
        }

        /// <summary>
        /// 警报位
        /// </summary>
        IWritableAddress IHistoryDataSaveModel.WarningRegister
        {
            // Exposes the AddressModel through the interface as IWritableAddress; it is null when
            // Load found no warning register in the record.
            get { return this.WarningRegister; }
        }

        /// <summary>
        /// 清除位
        /// </summary>
        IWritableAddress IHistoryDataSaveModel.CleanRegister
        {
            // Same mapping for the clear register, which is also null when the record had none.
            get { return this.CleanRegister; }
        }

        /// <summary>
        /// 数据库操作
        /// </summary>
        FenviDor.Hmi.Components.Parts.DbOperation.IDbOperation IHistoryDataSaveModel.DbOperationData
        {
            // Returns the DbOperationData model, which LoadCore always creates, as the interface
            // type IDbOperation.
            get { return this.DbOperationData; }
        }

        /// <summary>
        /// 文件管理
        /// </summary>
        FenviDor.Hmi.Components.Parts.CustomFileManager.IFileManager IHistoryDataSaveModel.FileManagerData
        {
            // Returns the FileManagerData model, which LoadCore always creates, as the interface
            // type IFileManager.
            get { return this.FileManagerData; }
        }

        /// <summary>
        /// Load 历史数据保存 设置 from DTO.
        /// </summary>
        /// <param name="historyDataSaveInfoDto">
        /// 历史数据保存 设置 DTO. 
        /// </param>
        /// <returns>
        /// 历史数据保存 设置 Model
        /// </returns>
        [NotNull]
        public static HistoryDataSaveModel Load(HistoryDataSaveInfoDto historyDataSaveInfoDto)
        {
            // The null check happens here, before a model is created, so LoadCore can assume a
            // non-null record.
            if (historyDataSaveInfoDto == null)
            {
                throw new ArgumentNullException("historyDataSaveInfoDto");
            }

            // A model created with new alone has null DbOperationData and FileManagerData, and
            // Save dereferences both, so a model must come from Load or have these set before it
            // is saved.
            var rst = new HistoryDataSaveModel();
            rst.LoadCore(historyDataSaveInfoDto);
            return rst;
        }

        private void LoadCore(HistoryDataSaveInfoDto historyDataSaveInfoDto)
        {
            // The upgrade steps below are cumulative, and each writes into the caller's record
            // while leaving its Version unchanged. A version 0 record passes all six checks. A
            // version 3 record, for example, keeps its own IsSaveAsCsv, limit type, MaxItems and
            // IsAutoDelete, and only gets a fresh database-operation part, the ContinueNext delete
            // type and a fresh file-manager part.
            if (historyDataSaveInfoDto.Version < 1)
            {
                // Records older than version 1 had no CSV option, so it is switched off for them.
                historyDataSaveInfoDto.IsSaveAsCsv = false;
            }

            if (historyDataSaveInfoDto.Version < 2)
            {
                // Records before version 2 had no limit type; they get the item limit with a default of
                // 1000 items.
                historyDataSaveInfoDto.HistoryDataSaveLimitType = HistoryDataSaveLimitTypeDto.Items;
                historyDataSaveInfoDto.MaxItems = 1000;
            }

            if (historyDataSaveInfoDto.Version < 3)
            {
                // Records older than version 3 had no auto-delete setting, so they are loaded with
                // auto-delete switched on.
                historyDataSaveInfoDto.IsAutoDelete = true;
            }

            if (historyDataSaveInfoDto.Version < 4)
            {
                // A new empty DbOperationDto replaces whatever the record held, so older records
                // have a database-operation part to build the model from at the end of LoadCore.
                historyDataSaveInfoDto.DbOperationData = new FenviDor.Components.Parts.DbOperation.DbOperationDto();
            }

            if (historyDataSaveInfoDto.Version < 5)
            {
                // Records older than version 5 get ContinueNext as their delete type.
                historyDataSaveInfoDto.DeleteType = GroupDeleteTypeDto.ContinueNext;
            }

            if (historyDataSaveInfoDto.Version < 6)
            {
                // Like the version 4 step, older records get an empty file-manager part so the
                // FileManagerData constructor below has a record to read.
                historyDataSaveInfoDto.FileManagerData = new FenviDor.Components.Parts.CustomFileManager.FileManagerDto();
            }

            var project = HmiServices.ProjectService.CurrentProject;
            // Each ?. step yields null when its object is missing, and comparing with true treats
            // that null as false. The target is therefore forced only when a current project, a
            // local device and its configuration all exist and IsGimped is true.
            if (project?.Services.DeviceService.GetLocalDevice()?.TryGetConfiguration()?.IsGimped == true)
            {
                // This overwrites the record passed in, not just the model, so the caller's record
                // will also show HMI afterwards.
                historyDataSaveInfoDto.Target = HistoryDataSaveTargetDto.HMI;
            }

            // FromDto converts each record enum to its model counterpart, and Save uses ToDto for
            // the reverse.
            this.Target = historyDataSaveInfoDto.Target.FromDto();

            this.SubDirectoryName = historyDataSaveInfoDto.SubDirectoryName;

            this.MaxLimit = historyDataSaveInfoDto.MaxLimit;

            this.IsLeavingsLimit = historyDataSaveInfoDto.IsLeavingsLimit;

            this.LeavingsLimit = historyDataSaveInfoDto.LeavingsLimit;

            this.CacheAction = historyDataSaveInfoDto.CacheAction.FromDto();

            // A missing register record leaves the model property null rather than creating an
            // empty address.
            if (historyDataSaveInfoDto.WarningRegister != null)
            {
                this.WarningRegister = AddressModel.Load(historyDataSaveInfoDto.WarningRegister);
            }

            this.IsCleanRegister = historyDataSaveInfoDto.IsCleanRegister;

            if (historyDataSaveInfoDto.CleanRegister != null)
            {
                this.CleanRegister = AddressModel.Load(historyDataSaveInfoDto.CleanRegister);
            }

            this.IsAutoSuspend = historyDataSaveInfoDto.IsAutoSuspend;

            this.MaxMemory = historyDataSaveInfoDto.MaxMemory;

            this.IsSaveAsCsv = historyDataSaveInfoDto.IsSaveAsCsv;

            this.HistoryDataSaveLimitType = historyDataSaveInfoDto.HistoryDataSaveLimitType.FromDto();

            this.MaxItems = historyDataSaveInfoDto.MaxItems;

            this.IsAutoDelete = historyDataSaveInfoDto.IsAutoDelete;

            // The database-operation and file-manager models are always built here, from the
            // record parts that the version 4 and 6 steps supplied for older records.
            this.DbOperationData = new DbOperationData(historyDataSaveInfoDto.DbOperationData);

            this.DeleteType = historyDataSaveInfoDto.DeleteType.FromDto();

            this.FileManagerData = new FileManagerData(historyDataSaveInfoDto.FileManagerData);

            this.SaveEventCount = historyDataSaveInfoDto.SaveEventCount;
        }

        /// <summary>
        /// 保存 历史数据保存 设置 to DTO.
        /// </summary>
        /// <param name="historyDataSaveInfoDto">
        /// 历史数据保存 设置 DTO. 
        /// </param>
        public void Save(HistoryDataSaveInfoDto historyDataSaveInfoDto)
        {
            if (historyDataSaveInfoDto == null)
            {
                throw new ArgumentNullException("historyDataSaveInfoDto");
            }

            historyDataSaveInfoDto.Target = this.Target.ToDto();

            historyDataSaveInfoDto.SubDirectoryName = this.SubDirectoryName;

            historyDataSaveInfoDto.MaxLimit = this.MaxLimit;

            historyDataSaveInfoDto.IsLeavingsLimit = this.IsLeavingsLimit;

            historyDataSaveInfoDto.LeavingsLimit = this.LeavingsLimit;

            historyDataSaveInfoDto.CacheAction = this.CacheAction.ToDto();

            // A null model register leaves the record's register untouched, so a value already in
            // the record survives. Otherwise an existing AddressInfoDto is reused and filled in
            // place, and a new one is created only when the record has none.
            if (this.WarningRegister != null)
            {
                if (historyDataSaveInfoDto.WarningRegister == null)
                {
                    historyDataSaveInfoDto.WarningRegister = new AddressInfoDto();
                }

                this.WarningRegister.Save(historyDataSaveInfoDto.WarningRegister);
            }

            historyDataSaveInfoDto.IsCleanRegister = this.IsCleanRegister;

            // Same pattern as the warning register: skip when null, reuse the record's address if
            // present, create one only when missing.
            if (this.CleanRegister != null)
            {
                if (historyDataSaveInfoDto.CleanRegister == null)
                {
                    historyDataSaveInfoDto.CleanRegister = new AddressInfoDto();
                }

                this.CleanRegister.Save(historyDataSaveInfoDto.CleanRegister);
            }

            historyDataSaveInfoDto.IsAutoSuspend = this.IsAutoSuspend;

            historyDataSaveInfoDto.MaxMemory = this.MaxMemory;

            historyDataSaveInfoDto.IsSaveAsCsv = this.IsSaveAsCsv;

            historyDataSaveInfoDto.HistoryDataSaveLimitType = this.HistoryDataSaveLimitType.ToDto();

            historyDataSaveInfoDto.MaxItems = this.MaxItems;

            historyDataSaveInfoDto.IsAutoDelete = this.IsAutoDelete;

            // Unlike the registers, the record's database-operation and file-manager parts are
            // replaced with whatever SaveTo returns rather than filled in place.
            historyDataSaveInfoDto.DbOperationData = this.DbOperationData.SaveTo();
            
            historyDataSaveInfoDto.DeleteType = this.DeleteType.ToDto();

            historyDataSaveInfoDto.FileManagerData = this.FileManagerData.SaveTo();

            historyDataSaveInfoDto.SaveEventCount = this.SaveEventCount;

            // Version 6 is the highest threshold checked in LoadCore, so a record saved here skips
            // every upgrade step when loaded again; a new upgrade step needs this number raised
            // along with it.
            historyDataSaveInfoDto.Version = 6;
        }
    } // class HistoryDataSaveModel
} // namespace FenviDor.Hmi.Models
