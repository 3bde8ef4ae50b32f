// The device of a legacy HMI as the device lookup gives it, used by HmiProjectConverter, HmiProjectTransformJob and
// Fd2000TransformHandler, and implemented by Screen2.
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
