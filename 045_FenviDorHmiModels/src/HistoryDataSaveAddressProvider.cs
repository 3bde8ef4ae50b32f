/*
 * Lists the register addresses used by a history data save model, for address lookup and
 * replacement. The warning register is reported only when the leavings limit is on, and the clean
 * register only when cleaning is on; neither is reported when the target is UnSave.
 * FindAddressesCore applies the same gating and tags each result with a frame from
 * HistoryDataSaveLocationTable. ReplaceAddressCore resolves the address to replace through
 * HistoryDataSaveLocationManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models
{
    /// <summary>
    /// 推送信息地址提供器。
    /// </summary>
    public class HistoryDataSaveAddressProvider : AddressProvider
    {
        /// <summary>
        /// The model is held by reference and read only when the iterators run, so results reflect
        /// its state at enumeration time, not at construction.
        /// </summary>
        private readonly IHistoryDataSaveModel _model;

        /// <summary>
        /// 初始化 <see cref="HistoryDataSaveAddressProvider" /> 类的新实例。
        /// </summary>
        /// <param name="model">推送信息模型。</param>
        /// <exception cref="ArgumentNullException"><paramref name="model" />为<see langword="null" />。</exception>
        public HistoryDataSaveAddressProvider([NotNull] IHistoryDataSaveModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            this._model = model;
        }

        /// <summary>
        /// 获取地址集合。
        /// </summary>
        /// <returns>地址集合。</returns>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            if (_model.Target == HistoryDataSaveTarget.UnSave)
            {
                yield break;
            }
            // The warning register is yielded before the clean register, and callers see them in
            // this order.
            if (_model.IsLeavingsLimit)
            {
                yield return _model.WarningRegister;
            }
            if (_model.IsCleanRegister)
            {
                yield return _model.CleanRegister;
            }
        }

        /// <summary>
        /// 查找地址集合。
        /// </summary>
        /// <param name="parentLocation">父级位置。</param>
        /// <param name="filter">地址过滤器。</param>
        /// <returns>已找到的地址集合。</returns>
        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<FenviDor.Hmi.Address.IAddress, bool> filter)
        {
            if (_model.Target == HistoryDataSaveTarget.UnSave)
            {
                yield break;
            }
            if (_model.IsLeavingsLimit)
            {
                // Each register's search gets the parent location extended by its own frame;
                // HistoryDataSaveLocationManager later uses that frame to find the register again.
                foreach (var t in _model.WarningRegister.FindAddress(
                    parentLocation.AppendNew(HistoryDataSaveLocationTable.WarningRegister),
                    filter))
                {
                    yield return t;
                }
            }
            if (_model.IsCleanRegister)
            {
                foreach (var t in _model.CleanRegister.FindAddress(
                    parentLocation.AppendNew(HistoryDataSaveLocationTable.CleanRegister),
                    filter))
                {
                    yield return t;
                }
            }
        }

        /// <summary>
        /// 替换地址。
        /// </summary>
        /// <param name="locatingContext">定位上下文。</param>
        /// <param name="options">替换选项。</param>
        /// <returns>已替换的地址。</returns>
        protected override FenviDor.Hmi.Address.IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // The locating context is resolved through the location manager, which accepts a
            // register frame only when that register is enabled under the same conditions used
            // above.
            return options.Replace(new HistoryDataSaveLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
