/*
 * Reads a status vector graphic's tree of visuals as a flat list of vector shapes and picks the
 * first line colour or fill marked as changeable. GetVectors gathers every leaf shape first, and
 * the two lookups then filter that list in order.
 */
using Torvoto.Annotations;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace FenviDor.Hmi.Graphic
{
    /// <summary>
    /// 矢量图形容器的扩展
    /// </summary>
    public static class VectorExtensions
    {
        /// <summary>
        /// 返回颜色可变的线颜色
        /// </summary>
        public static Color GetLineColorCanChanged([NotNull] this IStatusVectorGraphic statusVectorGraphic)
        {
            if (statusVectorGraphic == null)
            {
                throw new System.ArgumentNullException("statusVectorGraphic");
            }

            // When no vector has a changeable line, FirstOrDefault yields the default Color value
            // rather than null.
            return(from graphics in statusVectorGraphic.GetVectors() where graphics.Line.CanLineChanged select graphics.Line.LineColor).FirstOrDefault();
        }

        /// <summary>
        /// 返回颜色可变的填充
        /// </summary>
        [CanBeNull]
        public static IFill GetFillCanChanged([NotNull] this IStatusVectorGraphic statusVectorGraphic)
        {
            if (statusVectorGraphic == null)
            {
                throw new System.ArgumentNullException("statusVectorGraphic");
            }

            // Returns null when no vector's fill is marked changeable.
            return(from graphics in statusVectorGraphic.GetVectors() where graphics.Fill.CanFillChanged select graphics.Fill).FirstOrDefault();
        }

        /// <summary>
        /// 获取容器中的所有向量图形
        /// </summary>
        [NotNull]
        public static IEnumerable<IVector> GetVectors(this IStatusVectorGraphic statusVectorGraphic)
        {
            return GetVectors(statusVectorGraphic.Graphics);
        }

        /// <summary>
        /// Depth-first: a container's children are added in place of the container, so a group
        /// holding shapes A and B followed by shape C gives A, B, C. The whole tree is walked
        /// before any caller filters it.
        /// </summary>
        private static IEnumerable<IVector> GetVectors(IEnumerable<IVisual> graphics)
        {
            var list = new List<IVector>();
            foreach (var graphic in graphics)
            {
                if (graphic.IsContainer)
                {
                    list.AddRange(GetVectors(graphic.Children));
                }
                else
                {
                    var shape = graphic as IVector;
                    if (shape == null)
                    {
                        // Any leaf that is not an IVector stops the walk, so the lookups above
                        // throw even when an earlier shape would have matched.
                        throw new System.InvalidOperationException("The graphic must be a vector. The graphic type is " + graphic.GetType().AssemblyQualifiedName);
                    }
                    list.Add(shape);
                }
            }
            return list;
        }
    }
}
