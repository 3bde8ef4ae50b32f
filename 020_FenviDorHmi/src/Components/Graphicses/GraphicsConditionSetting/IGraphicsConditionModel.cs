/*
 * One graphic condition: an AddressType, a bit and a word address, an on flag, and a word
 * comparison, all NotNull.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting.WordCondition;

namespace FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting
{
    public interface IGraphicsConditionModel
    {
        AddressType ConditionModel { get; }
        [NotNull]
        IWritableAddress BitAddressInfo { get; }
        [NotNull]
        IWritableAddress WordAddressInfo { get; }
        bool IsConditionOn { get; }
        [NotNull]
        IWordConditionModel ConditionValue { get; }
    }
}
