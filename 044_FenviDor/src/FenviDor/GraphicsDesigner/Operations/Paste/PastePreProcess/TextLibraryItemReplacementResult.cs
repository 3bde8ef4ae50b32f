/*
 * Carries a text library item replacement choice for paste preprocessing, plus a flag for whether
 * that choice also applies to remaining items.
 */
namespace FenviDor.GraphicsDesigner.Operations.Paste.PastePreProcess {
    #region usings
    #endregion usings

    public class TextLibraryItemReplacementResult {
        public TextLibraryItemReplacementType ReplacementType {
            get;
            set;
        }

        public bool SameActionOnRemainings {
            get;
            set;
        }

        /// <summary>
        /// A new result starts as Rename with the flag off, so callers get that choice unless they
        /// set otherwise.
        /// </summary>
        public TextLibraryItemReplacementResult() {
            this.ReplacementType = TextLibraryItemReplacementType.Rename;
            this.SameActionOnRemainings = false;
        }
    }
}
