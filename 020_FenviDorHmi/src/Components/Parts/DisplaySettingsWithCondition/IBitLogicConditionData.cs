/*
 * A bit logic condition holds only its bit's address, typed as INewAddress.
 */
namespace FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition
{
    using FenviDor.Hmi.Address;

    /// <summary>
    ///     表示逻辑控制条件位使用逻辑的接口。
    /// </summary>
    public interface IBitLogicConditionData
    {
        INewAddress Address { get; }
    }
}
