/*
 * Pairs an AddressType condition with a word condition model; both are read-only.
 */
namespace FenviDor.Hmi.TriggerConditions {
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting.WordCondition;
    using FenviDor.Validation;

    [CheckTypePublic, CheckMemberPublic]
    public interface ITriggerConditionModel {
        AddressType Condition { get; }
        IWordConditionModel WordCondition { get; }
    }
}
