/*
 * Exposes a process id and a runtime name, both read-only.
 */
namespace FenviDor.Hmi.Device.Configuration
{
    public interface ISubRuntimeConfiguration
    {
        int PID { get; }
        string Runtime { get; }
    }
}
