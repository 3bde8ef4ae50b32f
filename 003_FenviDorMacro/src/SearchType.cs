/*
 * Tells a plain search apart from a search-and-replace operation.
 */
namespace FenviDor.Macro {
    public enum SearchType {
        Search,
        Replace
    }
}
