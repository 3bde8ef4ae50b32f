/*
 * Read-only auto-recover settings: on switch, interval, inactive auto-save, step limit and step
 * reset.
 */
namespace FenviDor.Hmi.AutoRecover
{
    public interface IAutoRecoverOptions
    {
        bool UseAutoRecover { get; }
        int Interval { get; }
        bool AutoSaveInactive { get; }
        int MaxStep { get; }
        bool ResetStep { get; }
        

    }
}
