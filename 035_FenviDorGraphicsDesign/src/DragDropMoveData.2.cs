using System.Collections.Generic;
using System.Windows;
using ICSharpCode.WpfDesign;

namespace FenviDor.GraphicsDesign
{
    /// <summary>
    /// 描述拖动行为。提供拖动开始点坐标、被拖动的对象。
    /// </summary>
    public class DragDropMoveData
    {
        /// <summary>
        /// 被拖动的对象集合
        /// </summary>
        public IEnumerable<DesignItem> Data { get; private set; }
        /// <summary>
        /// 拖动开始坐标。考虑到拖动鼠标的速度追赶不上元素实际走动的速度，该坐标不是一直保持不变。
        /// </summary>
        public Point MousePoint { get; private set; }
        /// <summary>
        /// 是否使用鬼影技术移动元素
        /// </summary>
        public bool UseGhostMove { get; private set; }

        /// <summary>
        /// 构造 <see cref="DragDropMoveData"/>
        /// </summary>
        /// <param name="data">拖动元素集合</param>
        /// <param name="mousePoint">拖动开始点坐标</param>
        /// <param name="useGhostMove">使用鬼影技术移动元素</param>
        public DragDropMoveData(IEnumerable<DesignItem> data, Point mousePoint, bool useGhostMove = false)
        {
            // The values are kept exactly as passed; a null data sequence is not rejected.
            this.MousePoint = mousePoint;
            this.Data = data;
            // Ghost move stays off unless the caller asks for it.
            this.UseGhostMove = useGhostMove;
        }
    }
}
