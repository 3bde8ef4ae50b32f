/*
 * Contracts for address replacement. A factory creates a context for a given non-null project, and
 * the context is given start and end calls around a run of single-address replacements.
 */
#region Using Directives

using Torvoto.Annotations;
using FenviDor.Models.HMI;
using FenviDor.Project;
using FenviDor.Models;
using ICSharpCode.SharpDevelop;

#endregion

namespace FenviDor.Pads.SearchAndReplace {
    /// <summary>
    /// 地址变换上下文。
    /// </summary>
    public interface IAddressReplacementContextFactory {
        /// <summary>
        /// 创建一个地址变换上下文
        /// </summary>
        [NotNull]
        IAddressReplacementContext Create([NotNull]FsProject fsProject);
    }

    /// <summary>
    /// Each DoAddressReplacement call takes one address together with the search model and reports
    /// through its result whether the replacement succeeded.
    /// </summary>
    public interface IAddressReplacementContext {
        /// <summary>
        /// 变换开始
        /// </summary>
        void StartReplacement();
        /// <summary>
        /// 变换结束
        /// </summary>
        void EndReplacement();
        /// <summary>
        /// 执行地址变换。
        /// 如果成功变换返回true,否则false.
        /// </summary>
        /// <param name="addressInfo">要变换的地址对象</param>
        bool DoAddressReplacement([NotNull]AddressInfo addressInfo, [NotNull] SearchAddressModel searchAddressModel);
    }
}
