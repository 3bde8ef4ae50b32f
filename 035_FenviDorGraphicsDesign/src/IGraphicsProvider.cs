using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using ICSharpCode.WpfDesign;

namespace FenviDor.GraphicsDesign
{
    /// <summary>
    /// 图形提供.
    /// </summary>
    public interface IGraphicsProvider
    {
        /// <summary>
        /// 根据设计项获取图形.
        /// </summary>
        /// <param name="designItem">
        /// 要获取的设计对象.
        /// </param>
        /// <returns>
        /// 返回指定设计项的图形.
        /// </returns>
        [CanBeNull]
        IGraphic GetGraphic(DesignItem designItem);

        /// <summary>
        /// 根据图形获取设计项.
        /// </summary>
        /// <param name="graphic">
        /// 要获取设计项的图形,如果图形没有加入设计项,则返回null.
        /// </param>
        /// <returns>
        /// 返回指定图形的设计项.
        /// </returns>
        [CanBeNull]
        DesignItem GetDesignItem(IGraphic graphic);

        /// <summary>
        /// 获取所有的图形.
        /// </summary>
        IEnumerable<IGraphic> Graphics
        {
            // Each graphic here has its design item in DesignItems, and GetDesignItem returns null
            // for a graphic that was never added to a design item.
            get;
        }

        /// <summary>
        /// 获取所有的图形对应的设计项.
        /// </summary>
        IEnumerable<DesignItem> DesignItems
        {
            // Listeners that track these collections should subscribe to GraphicAdded and
            // GraphicRemoved rather than poll.
            get;
        }

        /// <summary>
        /// 图形被添加时触发.
        /// </summary>
        event EventHandler<GraphicDesignItemEventArgs> GraphicAdded;

        /// <summary>
        /// 图形被移除时触发.
        /// </summary>
        event EventHandler<GraphicDesignItemEventArgs> GraphicRemoved;
    }
}
