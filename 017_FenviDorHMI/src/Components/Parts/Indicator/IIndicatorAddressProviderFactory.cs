using FenviDor.Hmi.Address;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Components.Parts.Indicator
{
    /// <summary>
    /// 指示器地址提供程序工厂
    /// </summary>
    public interface IIndicatorAddressProviderFactory
    {
        /// <summary>
        /// 获取提供程序
        /// </summary>
        /// <param name="addressType">地址类型</param>
        /// <returns></returns>
        [NotNull]
        IIndicatorAddressProvider GetProvider(AddressType addressType);
    }
}
