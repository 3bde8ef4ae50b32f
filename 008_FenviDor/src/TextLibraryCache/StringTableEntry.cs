/*
 * Pairs a string table's numeric StringId with its multi-language TxtLibItm. LoadStringTable fills
 * both, and CreateStringTableTStr matches StringId against a requested id and registers the item's
 * texts.
 */
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Build.Services;
using FenviDor.Hmi.TextLibrary;

namespace TextLibraryCache {
    internal partial class TextLibraryService : FreezableService, TextLibraries.TextLibrary2, IReadonlyTextLibraryService {
        public class StringTableEntry
        {
            private TxtLibItm txtLibItm;

            public uint StringId { get; set; }

            public TxtLibItm GetTxtLibItm()
            {
                return this.txtLibItm;
            }

            public void SetTxtLibItm(TxtLibItm value)
            {
                this.txtLibItm = value;
            }
        }
    }
}
