/*
 * Generates the next component ID for a given model type by reading the components that the
 * graphics provider already holds. It keeps only graphics whose runtime type equals the requested
 * type exactly, so subclasses are not counted. It then walks their IDs in ascending order and
 * returns the first free value after the opening run of consecutive IDs. The provider is fixed at
 * construction and must not be null.
 */
using System;
using System.Linq;

using FenviDor.GraphicsDesign;

namespace ComponentIds
{
    /// <summary>
    /// 组件ID生成器
    /// </summary>
    class ComponentIdGenerator : IComponentIdGenerator
    {
        #region Constructors

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="graphicsProvider">组件提供者</param>
        public ComponentIdGenerator(IGraphicsProvider graphicsProvider)
        {
            if (graphicsProvider == null)
            {
                throw new ArgumentNullException("graphicsProvider");
            }

            _graphicsProvider = graphicsProvider;
        }

        #endregion

        #region Implementation of IComponentIdGenerator

        /// <summary>
        /// 生成指定组件的ID
        /// </summary>
        /// <param name="modelType">模型类型</param>
        /// <returns>组件ID</returns>
        public int GenerateId(Type modelType)
        {
            if (modelType == null)
            {
                throw new ArgumentNullException("modelType");
            }

            IComponent oldFigure = null;

            // Components are sorted by ComponentId so that a gap shows up as two neighbours more
            // than one apart.
            foreach (IComponent figure in ((IGraphicsProvider)_graphicsProvider).Graphics.Where(x => x.GetType() == modelType).OfType<IComponent>().OrderBy(x => x.ComponentId))
            {
                if (oldFigure != null)
                {
                    // Stops at the first gap, so oldFigure is the last ID before it; for example,
                    // IDs 1, 2, 4 break at 4 and yield 3. A gap below the lowest ID is not filled:
                    // IDs 3, 4 give 5.
                    if (figure.ComponentId - oldFigure.ComponentId > 1)
                    {
                        break;
                    }
                }

                // Equal IDs differ by zero, so duplicates do not stop the walk; IDs 1, 1, 2 give
                // 3.
                oldFigure = figure;
            }

            if (oldFigure != null)
            {
                return oldFigure.ComponentId + 1;
            }

            // Reached only when no graphic of this type exists, so numbering starts at 1.
            return 1;
        }

        #endregion

        #region Fields

        private readonly object _graphicsProvider;

        #endregion
    }
}
