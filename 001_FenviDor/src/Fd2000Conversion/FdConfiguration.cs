// The device of a legacy HMI as the device lookup gives it, declared nowhere in the sources:
// written from its callers (HmiProjectConverter, HmiProjectTransformJob, Fd2000TransformHandler, Screen2).
namespace Fd2000Conversion
{
    /// <summary>
    ///     A legacy HMI device.
    /// </summary>
    internal interface FdConfiguration
    {
        string Name { get; }
    }
}
