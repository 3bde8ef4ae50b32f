/*
 * The output usage holds only the output address, typed as INewAddress.
 */
namespace FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition
{
    using FenviDor.Hmi.Address;

    /// <summary>
    ///     表示输出控制中使用用途的接口。
    /// </summary>
    public interface IOutputSettingsUsageData
    {
        INewAddress OutputAddress
        {
            get;
        }
    }
}
