/*
 * Serializable history-data save settings: where records go, size and leftover limits, cache
 * action, warning and clean registers, automatic suspend, memory limit, CSV output, item limit,
 * automatic delete, database and file manager data, delete type and event counting. Members with
 * Order 1 to 6 are written after the members with no Order. They are grouped by Order and sorted
 * by name within each group.
 */
using System;
using System.Runtime.Serialization;
using FenviDor.Components.Parts.CustomFileManager;
using FenviDor.Components.Parts.DbOperation;

//for compatible namespace, package compatible
namespace FenviDor.Models.HMI
{
    [DataContract(Name = "HistoryDataSaveInfo", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class HistoryDataSaveInfoDto
    {
        [DataMember(Name = "Target", EmitDefaultValue = false)]
        public HistoryDataSaveTargetDto Target { get; set; }

        [DataMember(Name = "SubDirectoryName", EmitDefaultValue = false)]
        public string SubDirectoryName { get; set; }

        /// <summary>
        /// MaxLimit and LeavingsLimit are unsigned, so they cannot hold negative counts, and a
        /// value of 0 is omitted on write.
        /// </summary>
        [DataMember(Name = "MaxLimit", EmitDefaultValue = false)]
        public uint MaxLimit { get; set; }

        /// <summary>
        /// IsLeavingsLimit is separate from LeavingsLimit, so a nonzero LeavingsLimit is still
        /// stored and written when the flag is false.
        /// </summary>
        [DataMember(Name = "IsLeavingsLimit", EmitDefaultValue = false)]
        public bool IsLeavingsLimit { get; set; }

        [DataMember(Name = "LeavingsLimit", EmitDefaultValue = false)]
        public uint LeavingsLimit { get; set; }

        [DataMember(Name = "CacheAction", EmitDefaultValue = false)]
        public HistoryDataCacheActionDto CacheAction { get; set; }

        [DataMember(Name = "WarningRegister", EmitDefaultValue = false)]
        public AddressInfoDto WarningRegister { get; set; }

        [DataMember(Name = "IsCleanRegister", EmitDefaultValue = false)]
        public bool IsCleanRegister { get; set; }

        [DataMember(Name = "CleanRegister", EmitDefaultValue = false)]
        public AddressInfoDto CleanRegister { get; set; }

        [DataMember(Name = "IsAutoSuspend", EmitDefaultValue = false)]
        public bool IsAutoSuspend { get; set; }

        [DataMember(Name = "MaxMemory", EmitDefaultValue = false)]
        public int MaxMemory { get; set; }

        //for DataCompatibility
        [DataMember(Name = "IsSaveAsCsv", EmitDefaultValue = false, Order = 1)]
        public bool IsSaveAsCsv { get; set; }

        /// <summary>
        /// In the Order 1 group, name sorting writes IsSaveAsCsv first and Version second.
        /// </summary>
        [DataMember(Name = "Version", EmitDefaultValue = false, Order = 1)]
        public int Version { get; set; }

        /// <summary>
        /// At Order 2, HistoryDataSaveLimitType is written before MaxItems, because members that
        /// share an Order are sorted by name.
        /// </summary>
        [DataMember(Name = "HistoryDataSaveLimitType", EmitDefaultValue = false, Order = 2)]
        public HistoryDataSaveLimitTypeDto HistoryDataSaveLimitType { get; set; }
        [DataMember(Name = "MaxItems", EmitDefaultValue = false, Order = 2)]
        public int MaxItems { get; set; }
        [DataMember(Name = "IsAutoDelete", EmitDefaultValue = false, Order = 3)]
        public bool IsAutoDelete
        {
            get;
            set;
        }
        [DataMember(Name = "DbOperationData", EmitDefaultValue = false, Order = 4)]
        public DbOperationDto DbOperationData { get; set; }
        [DataMember(Name = "DeleteType", EmitDefaultValue = false, Order = 5)]
        public GroupDeleteTypeDto DeleteType { get; set; }
        [DataMember(Name = "FileManagerData", EmitDefaultValue = false, Order = 6)]
        public FileManagerDto FileManagerData { get; set; }

        /// <summary>
        /// SaveEventCount shares Order 6 with FileManagerData, so name sorting writes
        /// FileManagerData first and SaveEventCount last.
        /// </summary>
        [DataMember(Name = "SaveEventCount", EmitDefaultValue = false, Order = 6)]
        public bool SaveEventCount { get; set; }
    }
}
