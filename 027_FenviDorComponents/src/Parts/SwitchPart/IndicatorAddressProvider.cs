/*
 * Gives an indicator the address taken from a switch property's bit-function actions. The
 * constructor computes the address at once and then listens for the switch function's enable flag.
 * When that flag changes, the address is computed again, and AddressChanged is raised only when
 * the reference differs. Dispose removes the listener.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.Indicator;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.BitFun;

namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// 指示灯地址修改操作类-根据地址类型
    /// </summary>
    public class IndicatorAddressProvider : IIndicatorAddressProvider, IDisposable
    {
        #region Constructor

        /// <summary>
        /// 地址修改操作类
        /// </summary>
        public IndicatorAddressProvider([NotNull] SwitchPropertyInfo switchProperty)
        {
            // The null check runs before any member is touched, so a bad argument fails here and
            // not later.
            if (switchProperty == null) throw new ArgumentNullException("switchProperty");

            _switchProperty = switchProperty;
            // This refresh runs before the handler is attached, when nothing can be listening yet.
            // If the address is non-null, Address is set and the event call does nothing because
            // it has no subscribers.
            RefreshAddress();
            _switchProperty.PropertyChanged += SwitchPropertyOnPropertyChanged;
        }

        #endregion

        #region IIndicatorAddressProvider

        /// <summary>
        /// 获取地址修改对象的地址
        /// </summary>
        public IAddress Address { get; private set; }

        /// <summary>
        /// 初始化 
        /// 此处无用到
        /// </summary>
        public void Initialize()
        {
        }

        /// <summary>
        /// 地址改变事件
        /// </summary>
        public event EventHandler AddressChanged;

        #endregion
        /// <summary>
        /// 开关量特性属性修改事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SwitchPropertyOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Changes to other properties are ignored and do not refresh the address.
            if (e.PropertyName == SwitchPropertyInfo.SwitchFunctionIsEnabledProperty.Name)
            {
                RefreshAddress();
            }
        }

        /// <summary>
        /// 根据开关特性可用与否取得地址，若开关量特性被禁用，返回空，若启用返回第一个地址修改功能中的地址
        /// </summary>
        /// <returns></returns>
        private IAddress GetAddress()
        {
            // The first ISwitchBitFuncModel in ActionList order supplies the address; with none in
            // the list, or with the switch function disabled, the result is null.
            return _switchProperty.SwitchFunctionIsEnabled
                ? _switchProperty.ActionList.OfType<ISwitchBitFuncModel>().Select(t => t.Address).FirstOrDefault()
                : null;
        }

        /// <summary>
        /// 改变地址
        /// </summary>
        private void RefreshAddress()
        {
            var address = GetAddress();

            // IAddress is an interface, so == compares references: a different object holding an
            // equal address still replaces Address and raises the event.
            if (address == Address) return;

            Address = address;
            OnAddressChanged();
        }

        /// <summary>
        /// 手动销毁类
        /// </summary>
        public void Dispose()
        {
            // Without this, the switch property keeps a reference to the provider through its
            // event.
            _switchProperty.PropertyChanged -= SwitchPropertyOnPropertyChanged;
        }

        /// <summary>
        /// 地址管理变更
        /// </summary>
        private void OnAddressChanged()
        {
            AddressChanged?.Invoke(this, EventArgs.Empty);
        }
        #region Fields

        private readonly SwitchPropertyInfo _switchProperty;

        #endregion
    }
}
