/*
 * Carries shared state through GenerateStructNode calls: a language count and references to the
 * root and library nodes. It has no logic, and every property stays null or zero until a caller
 * sets it.
 */
namespace FenviDor.Build.Common
{
    public class GenerateContext
    {
        public int LanguageCount { get; set; }
        public StructNode RootNode { get; set; }
        public StructNode RegisterLibNode { get; set; }
        public StructNode GalleryLibNode { get; set; }
        public StructNode RcpLibNode { get; set; }
        public StructNode AudLibNode { get; set; }
        public StructNode TtFontLibNode { get; set; }
        public StructNode PicFontLibNode { get; set; }
        public StructNode PicLibNode { get; set; }
        public StructNode AddressNode { get; set; }
        public StructNode ComNode { get; set; }
        public StructNode TextLibNode { get; set; }
        public StructNode GStateItmNode { get; set; }
    }
}
