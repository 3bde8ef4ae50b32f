/*
 * Exposes, searches and replaces the writable addresses of a polygon model through providers for
 * its dynamic graph, closed-graph lamp and display settings. Every call builds new sub-providers
 * over the model's current parts rather than holding them. Search results are placed under the
 * PolygonLocationTable frames that PolygonLocationManager recognises, and ReplaceAddress walks a
 * locating context through that manager to reach the address.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Graphicses.Polygon;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Models.Components.Graphicses.LampForClosedGraph;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Graphicses.Polygon
{
    /// <summary>
    ///     <see cref="IPolygonModel" /> 地址提供程序。
    /// </summary>
    internal class PolygonAddressProvider : IComponentAddressProvider
    {
        /// <summary>
        /// Polygon whose parts supply the addresses; assigned once and never null.
        /// </summary>
        private readonly IPolygonModel _model;

        /// <summary>
        ///     初始化一个 PolygonAddressProvider 类的新实例。
        /// </summary>
        /// <param name="model">多边形模型。</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="model" /> 为 null。</exception>
        public PolygonAddressProvider([NotNull] IPolygonModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            _model = model;
        }

        /// <summary>
        ///     返回包含可写地址的可枚举实例。
        /// </summary>
        /// <returns>包含可写地址的可枚举实例。</returns>
        public IEnumerable<IWritableAddress> GetAddresses()
        {
            // Part order is dynamic graph, lamp, display settings, matching the order used in
            // FindAddress.
            var results = new List<IWritableAddress>();
            results.AddRange(new DynamicGraphAddressProvider(_model.DynamicGraph).GetAddresses());
            results.AddRange(new LampForClosedAddressProvider(_model.Lamp).GetAddresses());
            results.AddRange(new DisplaySettingAddressProvider(_model.DisplaySetting).GetAddresses());
            return results;
        }

        /// <summary>
        ///     查找包含匹配的结果地址。
        /// </summary>
        /// <param name="options">查找选项。</param>
        /// <param name="parentLocation">父项定位。</param>
        /// <returns>包含匹配的结果地址的可枚举实例。</returns>
        public IEnumerable<AddressSearchResult> FindAddress(AddressSearchOptions options, Location parentLocation, Guid? UniqueId)
        {
            // Becomes true only when a non-empty id equals this polygon's id; it then bypasses the
            // part searches.
            var IsFind = false;
            var results = new List<AddressSearchResult>();
            if (UniqueId != null)//是否有指定UniqueId
            {
                if (UniqueId != Guid.Empty)//指定UniqueId不为空
                {
                    if (_model.UniqueId != UniqueId)//指定UniqueId与当前模型的UniqueId不相同，则返回空结果
                    {
                        return results;
                    }
                    IsFind = true;//UniqueId相同
                }
            }
            // Only a null id or Guid.Empty reaches the searches below; for example an id equal to
            // the model's sets IsFind and returns the empty list here, and any other non-empty id
            // has already returned above.
            if (IsFind)
            {
                return results;
            }
            // Each part's hits are located under that part's frame appended to the parent
            // location.
            results.AddRange(new DynamicGraphAddressProvider(_model.DynamicGraph).FindAddresses(options, parentLocation.AppendNew(PolygonLocationTable.DynamicGraph)));
            results.AddRange(new LampForClosedAddressProvider(_model.Lamp).FindAddresses(options, parentLocation.AppendNew(PolygonLocationTable.Lamp)));
            results.AddRange(new DisplaySettingAddressProvider(_model.DisplaySetting).FindAddresses(options, parentLocation.AppendNew(PolygonLocationTable.DisplayInfo)));
            return results;
        }

        /// <summary>
        ///     替换地址。
        /// </summary>
        /// <param name="locatingContext">定位上下文。</param>
        /// <param name="options">替换选项。</param>
        /// <returns>包含替换后的地址。</returns>
        public IAddress ReplaceAddress(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // Resolves the context with a fresh PolygonLocationManager over the same model, then
            // lets the options compute the replacement from that writable address.
            var writableAddress = new PolygonLocationManager(_model).GetData<IWritableAddress>(locatingContext);
            return options.Replace(writableAddress);
        }

        public IEnumerable<IWritableAddress> GetAddressesByUniqueId(Guid? UniqueId)
        {
            throw new NotSupportedException();
        }
    }
}
