/*
 * Exposes, searches and replaces the writable addresses held by a line model by delegating to
 * address providers for its three parts: dynamic graph, lamp and display settings. Each call
 * builds fresh sub-providers over the model's current parts, so nothing is cached between calls.
 * Search results are placed under the same location frames that LineLocationManager dispatches on,
 * and ReplaceAddress uses that manager to walk a locating context down to one address.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Graphicses.Line;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Models.Components.Graphicses.Lamp;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Graphicses.Line
{
    /// <summary>
    ///     <see cref="ILineModel" /> 地址提供程序。
    /// </summary>
    public class LineAddressProvider : IComponentAddressProvider
    {
        /// <summary>
        /// The line whose parts supply the addresses; assigned once in the constructor and never
        /// null.
        /// </summary>
        private readonly ILineModel _model;

        /// <summary>
        ///     初始化一个 LineAddressProvider 类的新实例。
        /// </summary>
        /// <param name="model">表格线模型。</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="model" /> 为 null。</exception>
        public LineAddressProvider([NotNull] ILineModel model)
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
            // Concatenates the parts in a fixed order, dynamic graph then lamp then display
            // settings, so the enumeration order is stable for a given model.
            var results = new List<IWritableAddress>();
            results.AddRange(new DynamicGraphAddressProvider(_model.DynamicGraph).GetAddresses());
            results.AddRange(new LampForUnClosedAddressProvider(_model.Lamp).GetAddresses());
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
            // Set only when a non-empty id equals the model's own id; a true value skips the part
            // searches below.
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
            // Trace: a null id or Guid.Empty leaves IsFind false and falls through to the search;
            // any other id returns from one of the two branches with the list still empty.
            if (IsFind)
            {
                return results;
            }
            // Each part is searched under its own child location, so a result records which part
            // of the line it came from.
            results.AddRange(new DynamicGraphAddressProvider(_model.DynamicGraph).FindAddresses(options, parentLocation.AppendNew(LineLocationTable.DynamicGraph)));
            results.AddRange(new LampForUnClosedAddressProvider(_model.Lamp).FindAddresses(options, parentLocation.AppendNew(LineLocationTable.Lamp)));
            results.AddRange(new DisplaySettingAddressProvider(_model.DisplaySetting).FindAddresses(options, parentLocation.AppendNew(LineLocationTable.DisplayInfo)));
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
            // The context is walked by a new LineLocationManager over the same model; its frames
            // select the part that holds the address, and the options then compute the replacement
            // from it.
            var writableAddress = new LineLocationManager(_model).GetData<IWritableAddress>(locatingContext);
            return options.Replace(writableAddress);
        }

        public IEnumerable<IWritableAddress> GetAddressesByUniqueId(Guid? UniqueId)
        {
            throw new NotSupportedException();
        }
    }
}
