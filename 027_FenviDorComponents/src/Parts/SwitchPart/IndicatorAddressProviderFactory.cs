/*
 * Creates indicator address providers for a single switch property. Each GetProvider call returns
 * a new IndicatorAddressProvider that subscribes to that property until it is disposed.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.Indicator;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.BitFun;

namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// 指示灯地址修改工厂类
    /// </summary>
    public class IndicatorAddressProviderFactory : IIndicatorAddressProviderFactory
    {
        #region Constructor

        /// <summary>
        /// 实例化地址修改工厂类
        /// </summary>
        public IndicatorAddressProviderFactory([NotNull] SwitchPropertyInfo switchProperty)
        {
            if (switchProperty == null) throw new ArgumentNullException("switchProperty");

            _switchProperty = switchProperty;
        }

        #endregion

        #region IIndicatorAddressProviderFactory

        /// <summary>
        /// 根据地址地型获取地址修改对象
        /// </summary>
        public IIndicatorAddressProvider GetProvider(AddressType addressType)
        {
            // addressType is not read, so every address type gets the same kind of provider bound
            // to the stored switch property.
            return new IndicatorAddressProvider(_switchProperty);
        }

        #endregion

        #region Fields

        private readonly SwitchPropertyInfo _switchProperty;

        #endregion
    }
}
