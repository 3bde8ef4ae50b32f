using System;
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.SearchAndReplace
{
    /// <summary>
    /// 定位参数的类
    /// </summary>
    public class LocationParameter
    {
        /// <summary>
        /// 初始化<see cref="LocationParameter"/>类的新实例
        /// </summary>
        /// <param name="location">将更改后的新的<see cref="Location"/></param>
        /// <param name="index">选中的属性的索引</param>
        public LocationParameter([NotNull] Location location, int index)
        {
            // Only location is checked for null.
            if (location == null)
            {
                throw new ArgumentNullException("location");
            }
            Location = location;
            // Index is stored as given, with no range check, so negative values pass.
            Index = index;
        }

        /// <summary>
        /// 获取更改后新的<see cref="Location"/>位置
        /// </summary>
        public Location Location { get; }

        /// <summary>
        /// 获取或选中的属性的索引
        /// </summary>
        public int Index { get; }
    }
}
