using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.CustomFileManager;
using FenviDor.Hmi.Components.Parts.DbOperation;

namespace FenviDor.Hmi
{
    /// <summary>
    /// Where and how sampled history data is kept: the target medium, the limits, what happens when
    /// the store is full, and the registers that warn of it and clear it.
    /// </summary>
    public interface IHistoryDataSaveModel
    {
        HistoryDataSaveTarget Target { get; }

        string SubDirectoryName { get; }

        uint MaxLimit { get; }

        bool IsLeavingsLimit { get; }

        uint LeavingsLimit { get; }

        HistoryDataCacheAction CacheAction { get; }

        IWritableAddress WarningRegister { get; }

        bool IsCleanRegister { get; }

        IWritableAddress CleanRegister { get; }

        bool IsAutoSuspend { get; }

        int MaxMemory { get; }

        bool IsSaveAsCsv { get; }

        HistoryDataSaveLimitType HistoryDataSaveLimitType { get; }

        int MaxItems { get; }

        bool IsAutoDelete { get; }

        bool SaveEventCount { get; }

        IDbOperation DbOperationData { get; }

        IFileManager FileManagerData { get; }

        GroupDeleteType DeleteType { get; }
    }
}
