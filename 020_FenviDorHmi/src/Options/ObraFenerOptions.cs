/*
 * A single read-only flag; this interface carries only CheckTypePublic.
 */
namespace FenviDor.Hmi.Options {
    using FenviDor.Validation;

    [CheckTypePublic]
    public interface ObraFenerOptions {
        bool UseCanvasPosition { get; }
    }
}
