/*
 * Read-only pairing of an address with the word condition that applies to it; implementers supply
 * both.
 */
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting.WordCondition;

namespace FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition {
    public interface IWordLogicConditionData {
        INewAddress Address { get; }
        IWordCondition WordCondition { get; }
    }
}
