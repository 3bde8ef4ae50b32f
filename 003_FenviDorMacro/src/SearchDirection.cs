/*
 * Two directions a search can proceed in: forward or backward.
 */
namespace FenviDor.Macro {
    public enum SearchDirection {
        Forward,
        Backward
    }
}
