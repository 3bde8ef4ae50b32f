namespace FenviDor.GraphicsDesigner.Operations.Paste.PastePreProcess
{
    /// <summary>
    /// Replacement işlemi sonucu bilgileri içerir.
    /// </summary>
    public class TextLibraryItemReplacementResult
    {
        /// <summary>
        /// Item'in replacement tipini verir.
        /// </summary>
        public TextLibraryItemReplacementType ReplacementType { get; set; }

        /// <summary>
        /// Kalan item'larla aynı action tipine eşit olup olmadığını ifade eder.
        /// Kalan item'lar --> Şu an işlenmeyen ama ismi şu an işlenen ile uuyan item'lar.
        /// </summary>
        public bool SameActionOnRemainings { get; set; }
    }
}
