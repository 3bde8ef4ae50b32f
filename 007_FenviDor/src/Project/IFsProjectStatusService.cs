/*
 * Contract for tracking, per project directory, whether a project has been prepared, which locks
 * its configuration until the flag is cleared.
 */
using Torvoto.Annotations;
using DirectoryName = Torvoto.DirectoryName;

namespace FenviDor.Project
{
    /// <summary>
    /// MarkProjectNotPrepared undoes MarkProjectPrepared for the same directory.
    /// </summary>
    public interface IFsProjectStatusService
    {
        /// <summary>
        ///     当前工程是否已经被准备，一个工程只有在Ap和Fep生成器被执行过一次之后就会被锁定配置修改
        ///     只能通过Db重置解除。
        /// </summary>
        bool IsProjectPrepared([NotNull] DirectoryName projectDirectory);

        /// <summary>
        /// 标示工程未被准备
        /// </summary>
        void MarkProjectNotPrepared([NotNull] DirectoryName projectDirectory);

        /// <summary>
        /// 标示工程已准备
        /// </summary>
        void MarkProjectPrepared([NotNull] DirectoryName projectDirectory);
    }
}
