/*
 * Checks whether a recovery directory needs recovering and recovers it into a target directory.
 */
namespace FenviDor.Hmi.AutoRecover
{
    public interface IRecover
    {
        bool NeedRecovering(string recoverDirectory);
        void Recover(string recoverDirectory, string targetDirectory);
    }
}
