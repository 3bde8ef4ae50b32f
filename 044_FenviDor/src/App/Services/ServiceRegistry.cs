/*
 * Maps item types to lazily created item services and returns one shared fallback service for any
 * type not in the map.
 */
using System;
using System.Collections.Generic;
using FenviDor.GraphicsDesigner.Services;

namespace App.Services
{
    internal abstract partial class ServiceRegistry
    {
        #region 属性

        /// <summary>
        /// 存储类型与工具项实例的字典
        /// </summary>
        static readonly Dictionary<Type, Lazy<IItemService>> ServiceMap =
            new Dictionary<Type, Lazy<IItemService>>
            {
                { typeof(ObjectItem), new Lazy<IItemService>(() => new DefaultItemService()) },
                { typeof(TableItem), new Lazy<IItemService>(() => new DefaultItemService()) },
                { typeof(ChartItem), new Lazy<IItemService>(() => new DefaultItemService()) },
                { typeof(WindowItem), new Lazy<IItemService>(() => new DefaultItemService()) },
                { typeof(DynamicItem), new Lazy<IItemService>(() => new DefaultItemService()) },
                { typeof(PageItem), new Lazy<IItemService>(() => new DefaultItemService()) }
            };
        /// <summary>
        /// 缺省的工具项实例
        /// </summary>
        private static readonly Lazy<IItemService> DefaultService = new Lazy<IItemService>(() => new FallbackItemService());

        #endregion

        #region 方法

        /// <summary>
        /// The lookup matches the exact Type key, so a subclass of a mapped type gets the fallback
        /// service; a null type makes TryGetValue throw ArgumentNullException.
        /// </summary>
        public static IItemService GetService(Type a)
        {
            Lazy<IItemService> r;
            if (!ServiceMap.TryGetValue(a, out r))
            {
                return DefaultService.Value;
            }

            // Each mapped type has its own Lazy, so the six types get six separate
            // DefaultItemService instances, each built on first request and reused afterwards.
            return r.Value;
        }
        /// <summary>
        /// 初始化 <see cref="ServiceRegistry"/> 类的新实例。
        /// </summary>
        protected ServiceRegistry()
        {
            // The new instance is handed to InitializeInstance during base construction, before
            // any derived constructor body runs.
            InitializeInstance(this);
        }

        #endregion

    }
}
