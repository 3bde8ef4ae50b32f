/*
 * Whether a search covers only the current target or all of them.
 */
namespace FenviDor.Macro {
    public enum SearchRange {
        Current,
        All
    }
}
