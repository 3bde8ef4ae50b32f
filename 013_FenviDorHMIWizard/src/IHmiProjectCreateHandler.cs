using Torvoto.Annotations;
using FileName = Torvoto.FileName;

// ReSharper disable once CheckNamespace
namespace FenviDor.HMIWizard
{
    /// <summary>
    /// Called with the file name of a newly created project; the argument must not be null.
    /// </summary>
    public interface IHmiProjectCreateHandler
    {
        /// <summary>
        /// 监听创建新工程
        /// </summary>
        /// <param name="projectFileName"></param>
        void ProjectCreated([NotNull] FileName projectFileName);
    }
}
