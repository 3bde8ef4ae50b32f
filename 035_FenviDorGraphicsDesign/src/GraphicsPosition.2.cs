/*
 * Represents the position of a graphic element as a child business object. It can only be built
 * through the data portal factories, and it adds no state of its own. Fetch and save both reject a
 * null transfer object and otherwise hand all position data to the base class.
 */
using System;
using Csla;
using Torvoto.Annotations;
using Torvoto.Obdetor.Commons;
using FenviDor.Hmi;
using FenviDor.Hmi.Components;

namespace FenviDor.GraphicsDesign
{
    /// <summary>
    /// 图形元素位置
    /// </summary>
    [Serializable]
    public class GraphicsPosition : GraphicsPositionBase<GraphicsPosition>
    {
        #region 构造方法

        /// <summary>
        /// The private constructor makes the static factories the only entry point, and Init runs
        /// on every construction.
        /// </summary>
        private GraphicsPosition()
        {
            Init();
        }

        #endregion

        #region 数据门户调用

        /// <summary>
        /// 创建 <see cref="GraphicsPosition"/> 的子类实例。
        /// </summary>
        /// <returns>新创建的子类实例</returns>
        public static GraphicsPosition CreateAsChild()
        {
            return DataPortal.CreateChild<GraphicsPosition>();
        }

        /// <summary>
        /// 通过数据传输对象创建 <see cref="GraphicsPosition"/> 实例
        /// </summary>
        /// <param name="graphicsPositionDto">数据传输对象</param>
        /// <returns>新创建的对象实例</returns>
        public static GraphicsPosition FetchAsChild(GraphicsPositionDto graphicsPositionDto)
        {
            return DataPortal.FetchChild<GraphicsPosition>(graphicsPositionDto);
        }

        /// <summary>
        /// This method is marked as used because the data portal calls it by reflection from
        /// FetchChild.
        /// </summary>
        [UsedImplicitly]
        private void Child_Fetch(GraphicsPositionDto graphicsPositionDto)
        {
            if (graphicsPositionDto == null)
            {
                throw new ArgumentNullException("graphicsPositionDto");
            }
            using (BypassPropertyChecks)
            {
            }
            base.Child_Fetch(graphicsPositionDto);
        }

        /// <summary>
        /// 保存数据回调方法
        /// </summary>
        /// <param name="graphicsPositionDto">数据传输对象</param>
        public void Save(GraphicsPositionDto graphicsPositionDto)
        {
            // A null transfer object throws before anything is written.
            if (graphicsPositionDto == null)
            {
                throw new ArgumentNullException("graphicsPositionDto");
            }
            // The base class copies the inherited position values into the transfer object.
            base.Save(graphicsPositionDto);
        }
        #endregion
    }
}
