using System;
using FenviDor.Hmi.Address;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Components.Parts.Indicator
{
    /// <summary>
    /// 指示器地址提供程序
    /// </summary>
    public interface IIndicatorAddressProvider : IDisposable
    {
        /// <summary>
        /// 地址
        /// </summary>
        /// <value>
        /// The address.
        /// </value>
        [CanBeNull]
        IAddress Address { get; }

        /// <summary>
        /// 当地址发生改变时
        /// </summary>
        event EventHandler AddressChanged;
    }
}
