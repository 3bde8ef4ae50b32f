/*
 * Read-only settings for a mode box: a data mode, bit and word addresses, and a trigger condition.
 */
namespace FenviDor.Hmi.ModeBox {
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.TriggerConditions;
    using FenviDor.Validation;

    [CheckTypePublic, CheckMemberPublic]
    public interface IModeBoxModel {
        DataMode DataMode { get; }
        IWritableAddress BitSmartAddress { get; }
        IWritableAddress WordSmartAddress { get; }
        ITriggerConditionModel TriggerConditionInfo { get; }
    }
}
