/*
 * Lists the writable addresses an alert-and-event part uses, based on its alarm category, so they
 * can be searched, replaced and checked. Browse-mode addresses apply to every category except
 * Marquee. The statistics sort-type address applies only when the category is Statistics and
 * sorting is register-controlled. Search tags each hit with a location built from
 * AlertAndEventLocationTable frames. Replacement resolves such a location back to its address
 * through AlertAndEventNormalLocationManager, so the frames appended here must be ones that
 * manager decodes.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.AlertAndEventPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.BrowserMode;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart
{
    /// <summary>
    ///     常规报警与事件的地址提供器
    /// </summary>
    public class AlertAndEventNormalAddressProvider : AddressProvider
    {
        /// <summary>
        ///     绑定的模型
        /// </summary>
        private readonly IAlertAndEventNormalModel _model;

        /// <summary>
        ///     初始化一个<see cref="AlertAndEventNormalAddressProvider" />的新实例
        /// </summary>
        /// <param name="model">绑定的模型</param>
        /// <exception cref="ArgumentNullException"><paramref name="model" />为<c>null</c></exception>
        public AlertAndEventNormalAddressProvider([NotNull] IAlertAndEventNormalModel model)
        {
            if (model == null) throw new ArgumentNullException("model");
            _model = model;
        }

        /// <summary>
        ///     返回此组件使用的所有地址
        /// </summary>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // Marquee is left out of the browse-mode addresses. Every other category yields all
            // addresses from a BrowserModeAddressProvider built over the model's BrowseMode.
            if (_model.AlarmCategory != AlarmCategory.Marquee)
                foreach (var address in new BrowserModeAddressProvider(_model.BrowseMode).GetAddresses())
                    yield return address;

            // Both conditions must hold. For example, Statistics with any other sort type yields
            // nothing here.
            if (_model.AlarmCategory == AlarmCategory.Statistics &&
                _model.StatisticsSortType == StatisticsSortType.RegisterControl)
                yield return _model.StatisticsSortTypeAddress;
        }

        /// <summary>
        ///     查找匹配项
        /// </summary>
        /// <param name="parentLocation">父级位置</param>
        /// <param name="filter">筛选委托</param>
        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation,
            Func<IAddress, bool> filter)
        {
            var results = new List<AddressSearchResult>();

            // Browse-mode hits are located under a BrowseMode frame, and GetDataCore passes that
            // frame on to BrowserModeLocationManager.
            if (_model.AlarmCategory != AlarmCategory.Marquee)
                results.AddRange(new BrowserModeAddressProvider(_model.BrowseMode).FindAddresses(
                    parentLocation.AppendNew(AlertAndEventLocationTable.BrowseMode), filter));

            // This uses the same condition as GetAddresses. GetDataCore also resolves the
            // StatisticsSortTypeAddress frame only under this condition.
            if (_model.AlarmCategory == AlarmCategory.Statistics &&
                _model.StatisticsSortType == StatisticsSortType.RegisterControl)
                results.AddRange(AddressUtils.FindAddress(_model.StatisticsSortTypeAddress,
                    parentLocation.AppendNew(AlertAndEventLocationTable.StatisticsSortTypeAddress), filter));

            return results;
        }

        /// <summary>
        ///     替换一个地址
        /// </summary>
        /// <param name="locatingContext">定位上下文</param>
        /// <param name="options">替换选项</param>
        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // The location manager walks the context's frames to the IWritableAddress stored
            // there, and options.Replace produces the replacement from it.
            return options.Replace(
                new AlertAndEventNormalLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
