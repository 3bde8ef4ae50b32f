using Torvoto.Annotations;
using System;
using ICSharpCode.WpfDesign;

namespace FenviDor.HMI.Window.Designer
{
    /// <summary>
    /// Wraps infos of HMIWindowInfo model.
    /// </summary>
    class WindowModel
    {
        /// <summary>
        /// 构造WindowModel对象
        /// </summary>
        /// <param name="windowInfo">hmi window info object, and canot be null.</param>
        /// <exception cref="ArgumentNullException"> windowInfo is null.</exception>
        public WindowModel([NotNull] HMIWindowInfo windowInfo)
        {
            // Null is rejected here, and WindowInfo is set only in this constructor, so it is
            // never null afterwards.
            if (windowInfo == null)
                throw new ArgumentNullException("windowInfo");

            WindowInfo = windowInfo;
        }

        #region Model

        /// <summary>
        /// Hmi Window Info entity object.
        /// </summary>
        [NotNull]public HMIWindowInfo WindowInfo { get; private set; }

        #endregion
    }
}
