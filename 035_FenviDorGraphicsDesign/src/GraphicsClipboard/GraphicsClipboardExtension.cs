/*
 * Adds single-item and typed forms of the collection-based IGraphicsClipboard calls. The setters
 * put a lone graphic into a one-element array and turn a typed value into a one-element
 * AdditionalData array keyed by typeof(T). The getters keep only the first graphic returned, or
 * cast the stored object back to T.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;

namespace FenviDor.GraphicsDesign.GraphicsClipboard
{
    /// <summary>
    /// 图形剪贴板的扩展方法。
    /// </summary>
    public static class GraphicsClipboardExtension
    {
        /// <summary>
        /// 将图形元素添加到剪贴板中。
        /// </summary>
        /// <param name="graphicsClipboard">待扩展的图形剪贴板。</param>
        /// <param name="graphic">要添加的图形元素。</param>
        public static void SetGraphics([NotNull]this IGraphicsClipboard graphicsClipboard, [NotNull]IGraphic graphic)
        {
            // The one-element array lets the collection overload do all the storing.
            graphicsClipboard.SetGraphics(new[] { graphic });
        }

        /// <summary>
        /// 在将图形添加到剪贴板的同时添加额外信息。
        /// </summary>
        /// <typeparam name="T">额外信息的类型。</typeparam>
        /// <param name="graphicsClipboard">待扩展的图形剪贴板。</param>
        /// <param name="graphs">要添加的图形集合。</param>
        /// <param name="additionalData">对应的额外信息。</param>
        public static void SetGraphics<T>([NotNull]this IGraphicsClipboard graphicsClipboard, [NotNull]IEnumerable<IGraphic> graphs, [NotNull]T additionalData)
        {
            // The key is the compile-time type T, not the runtime type of the value; a null value
            // makes the AdditionalData constructor throw ArgumentNullException.
            graphicsClipboard.SetGraphics(graphs, new[] { new AdditionalData(typeof(T), additionalData) });
        }

        /// <summary>
        /// 在将图形添加到剪贴板的同时添加额外信息。
        /// </summary>
        /// <typeparam name="T">额外信息的类型。</typeparam>
        /// <param name="graphicsClipboard">待扩展的图形剪贴板。</param>
        /// <param name="graphic">要添加的图形元素。</param>
        /// <param name="additionalData">对应的额外信息。</param>
        public static void SetGraphics<T>([NotNull]this IGraphicsClipboard graphicsClipboard, [NotNull]IGraphic graphic,
            [NotNull]T additionalData)
        {
            // Combines both wrappings: one graphic and one typed extra value in a single call.
            graphicsClipboard.SetGraphics(new[] { graphic }, new[] { new AdditionalData(typeof(T), additionalData) });
        }

        /// <summary>
        /// 从剪贴板中获取指定类型的图形元素。
        /// </summary>
        /// <param name="graphicsClipboard">待扩展的图形剪贴板。</param>
        /// <param name="parameters">获取信息的参数。</param>
        /// <returns>剪贴板中的图形元素，如果没有则返回null。</returns>
        [CanBeNull]
        public static IGraphic GetGraphics([NotNull]this IGraphicsClipboard graphicsClipboard, [NotNull]GraphicsClipboardParameters parameters)
        {
            // FirstOrDefault yields null when no graphics are returned, and any graphics after the
            // first are dropped.
            return graphicsClipboard.GetGraphics(parameters).FirstOrDefault();
        }

        /// <summary>
        /// 获取剪贴板中添加的额外信息。
        /// </summary>
        /// <typeparam name="T">额外信息的类型。</typeparam>
        /// <param name="graphicsClipboard">待扩展的图形剪贴板。</param>
        /// <returns>额外的信息。</returns>
        [CanBeNull]
        public static T GetAdditionlData<T>([NotNull]this IGraphicsClipboard graphicsClipboard)
        {
            // The cast throws InvalidCastException if the stored object is not a T, and
            // NullReferenceException if null comes back while T is a value type.
            return (T)graphicsClipboard.GetAdditionlData(typeof(T));
        }
    }
}
