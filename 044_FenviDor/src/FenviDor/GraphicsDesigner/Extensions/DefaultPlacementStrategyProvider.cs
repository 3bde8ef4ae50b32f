/*
 * Maps component types to placement strategies. The table is filled once in the constructor, and
 * lookups match the exact type only: a type with no entry, including a subclass of a registered
 * type, gets null rather than its base type's strategy.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace FenviDor.GraphicsDesigner.Extensions
{
    /// <summary>
    /// 默认的属性的存储策略
    /// </summary>
    public class DefaultPlacementStrategyProvider : IPlacementStrategyProvider
    {
        private readonly IDictionary<Type, IPlacementStrategy> _strategies;

        /// <summary>
        /// 获取存储策略
        /// </summary>
        /// <param name="componentType">组件类型</param>
        /// <returns>属性的存储策略</returns>
        public IPlacementStrategy GetPlacementStrategy(Type componentType)
        {
            // Absent types yield null instead of the indexer's KeyNotFoundException.
            if (!_strategies.ContainsKey(componentType))
            {
                return null;
            }

            return _strategies[componentType];
        }

        /// <summary>
        /// 编辑器模式下的默认属性的存储策略
        /// </summary>
        public DefaultPlacementStrategyProvider()
        {
            _strategies = new Dictionary<Type, IPlacementStrategy>()
            {
                { typeof(ContentControl), new PlacementStrategies.RectangleSnapStrategy() },
                { typeof(TextBlock), new LinePlacementStrategies.GallerySnapStrategy() }
            };
        }
    }
}
