/*
 * One status of a vector graphic. It links back to its parent, reports whether it is vector-based
 * or made only of pictures, and lists its visuals.
 */
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Validation;
using ContinuousLinq;

namespace FenviDor.Hmi.Graphic {
    /// <summary>
    /// 状态矢量图形接口
    /// </summary>
    [CheckTypePublic, CheckMemberPublic]
    public interface IStatusVectorGraphic {
        /// <summary>
        /// 获取父矢量图形
        /// </summary>
        [NotNull]
        IVectorGraphic Parent { get; }

        /// <summary>
        /// 获取一个值，该值指示当前状态矢量图形是否由矢量图组成
        /// </summary>
        bool IsVector { get; }

        /// <summary>
        /// 获取一个值，该值指示当前状态矢量图形是否全是图片
        /// </summary>
        bool IsAllPictures { get; }
        
        /// <summary>
        /// The graph library service's status lookups take this kind of index together with a
        /// graphic Guid.
        /// </summary>
        int Index { get; }

        [NotNull]
        IEnumerable<IVisual> Graphics { get; }
    }
}
