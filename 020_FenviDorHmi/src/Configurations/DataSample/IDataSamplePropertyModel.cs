/*
 * Holds one sample's run settings: start and smart addresses, optional pause and clear control
 * addresses, an optional window it is tied to, a sampling mode with its trigger condition, and
 * history saving.
 */
using System;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting;
using FenviDor.Hmi.TriggerConditions;

namespace FenviDor.Hmi.Configurations.DataSample
{
    public interface IDataSamplePropertyModel
    {
        IWritableAddress StartingAddress { get; }
        IWritableAddress WordSmartAddress { get; }
        IWritableAddress BitSmartAddress { get; }
        bool IsPauseControl { get; }
        bool IsClearControl { get; }
        IWritableAddress PauseAddress { get; }
        IWritableAddress ClearAddress { get; }
        bool IsValidOnOpenWindow { get; }
        Guid EffectiveWindowsId { get; }
        /// <summary>
        /// Takes the Cycle or Trigger value of DataSampleMode.
        /// </summary>
        DataSampleMode DataSampleMode { get; }
        ITriggerConditionModel TriggerConditionInfo { get; }
        IHistoryDataSaveModel HistoryDataSaveInfo { get; }
        bool UseSerialAddress { get; }
    }
}
