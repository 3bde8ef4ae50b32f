/*
 * Exposes the one writable address a window action writes to, so it can be listed, searched and
 * replaced. The model's ExecuteType alone decides which address counts: BitSetting uses
 * BitAddress, WordSetting uses WordAddress, and every other execute type has none. Search hits are
 * placed under the BitAddress or WordAddress frame of HMIWindowActionLocationTable. Replacement
 * resolves the address back through HMIWindowActionLocationManager using those same frames, so
 * both paths must keep the same frame for the same address.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Hmi.Window;
#pragma warning disable 0618
using FenviDor.HMI.Window;
#pragma warning restore 0618
using FenviDor.Locating;
using FenviDor.Hmi.Locating;

namespace FenviDor.Hmi.Models.Window.Action
{
    /// <summary>
    /// 表示HMI窗口操作地址提供程序。
    /// </summary>
    internal class HMIWindowActionAddressProvider : AddressProvider
    {
        #region Fields

        /// <summary>
        /// The action model is read on every call and no address is copied out of it, so a change
        /// to ExecuteType or to an address shows up on the next call.
        /// </summary>
        private readonly IHMIWindowActionModel _model;

        #endregion


        #region Constructors

        /// <summary>
        /// 初始化 HMIWindowActionAddressProvider 类的新实例。
        /// </summary>
        /// <param name="model">当前地址所属的HMI窗口操作对象。</param>
        /// <exception cref="ArgumentNullException"><paramref name="model"/> 为空。</exception>
        public HMIWindowActionAddressProvider([NotNull] IHMIWindowActionModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            this._model = model;
        }
        #endregion


        #region Methods

        /// <summary>
        /// 获取此HMI窗口操作地址提供程序下所有的地址。
        /// </summary>
        /// <remarks>执行一次位地址或命令码地址</remarks>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // At most one address is returned. Only the BitSetting and WordSetting types write to an
            // address, and other types return an empty list.
            List<IWritableAddress> list = new List<IWritableAddress>();
            if (_model.ExecuteType == HMIWindowExecuteType.BitSetting)
            {
                list.Add(_model.BitAddress);
            }
            if (_model.ExecuteType == HMIWindowExecuteType.WordSetting)
            {
                list.Add(_model.WordAddress);
            }
            return list;
        }

        /// <summary>
        /// 查找并返回当前组件的地址集合。
        /// </summary>
        /// <param name="parentLocation">当前组件所在的定位属性父级。</param>
        /// <param name="filter">地址过滤器。</param>
        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            List<AddressSearchResult> list = new List<AddressSearchResult>();
            if (_model.ExecuteType == HMIWindowExecuteType.BitSetting)
            {
                // Hits for the address go under parentLocation plus the BitAddress frame. That is
                // the first frame HMIWindowActionLocationManager expects when the hit is later
                // resolved for replacement.
                list.AddRange(AddressUtils.FindAddress(_model.BitAddress, parentLocation.AppendNew(HMIWindowActionLocationTable.BitAddress), filter));
            }
            if (_model.ExecuteType == HMIWindowExecuteType.WordSetting)
            {
                // The WordSetting case mirrors the bit case, using the WordAddress frame, which
                // the location manager also recognises.
                list.AddRange(AddressUtils.FindAddress(_model.WordAddress, parentLocation.AppendNew(HMIWindowActionLocationTable.WordAddress), filter));
            }
            return list;
        }


        /// <summary>
        /// 替换窗口操作中的地址。
        /// </summary>
        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // A new location manager over the same model resolves the locating context to the
            // address to replace, and options then produce the result. The manager only yields an
            // address when the context's first frame matches the current ExecuteType.
            return options.Replace(new HMIWindowActionLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
        #endregion
    }
}
