/*
 * Holds one search hit: where it was found, the text shown for it and, optionally, the address it
 * refers to. All three values are fixed at construction and cannot change afterwards.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.SearchAndReplace
{
    /// <summary>
    /// 查询结果类
    /// </summary>
    public class SearchResult
    {
        /// <summary>
        /// 初始化<see cref="SearchResult"/>类的新实例
        /// </summary>
        /// <param name="location">当前查找信息的位置</param>
        /// <param name="target">当前查找信息</param>
        /// <exception cref="ArgumentNullException">参数为null则抛出异常</exception>
        public SearchResult([NotNull] Location location, [NotNull] string target)
        {
            // Both constructors apply the same null checks, so Location and Target are never null
            // for any instance.
            if (location == null)
            {
                throw new ArgumentNullException("location");
            }
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }
            Location = location;
            Target = target;
        }

        /// <summary>
        /// 初始化<see cref="SearchResult"/>类的新实例
        /// </summary>
        /// <param name="location">当前查找信息的位置</param>
        /// <param name="target">当前查找信息</param>
        /// <param name="address">当前查找信息对应的地址</param>
        /// <exception cref="ArgumentNullException">参数为null则抛出异常</exception>
        public SearchResult([NotNull] Location location, [NotNull] string target, IAddress address)
        {
            if (location == null)
            {
                throw new ArgumentNullException("location");
            }
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }
            Location = location;
            Target = target;
            // The address is stored without a null check, unlike the two arguments before it.
            Address = address;
        }

        /// <summary>
        /// 获取结果的<see cref="Location"/>视图
        /// </summary>
        [NotNull]
        public Location Location { get; }

        /// <summary>
        /// 获取结果的文本信息
        /// </summary>
        [NotNull]
        public string Target { get; }

        /// <summary>
        /// Assigned only by the three-argument constructor, so it is null for results created with
        /// two arguments and may still be null with three.
        /// </summary>
        public IAddress Address { get; }
    }
}
