/*
 * Reports, through one read-only flag, whether a recovery is needed.
 */
namespace FenviDor.Hmi.AutoRecover
{
    public interface IHmiAutoRecoverStatus
    {
        bool NeedRecovering { get; } 
    }
}
