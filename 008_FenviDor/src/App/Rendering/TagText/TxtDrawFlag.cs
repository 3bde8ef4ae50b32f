namespace App.Rendering.TagText
{
    /// <summary>
    /// The alignment bits of a text record's flags (TxtPrm._flag): one horizontal and one vertical bit, ORed
    /// together. Written from TagTextBuilder, its caller; the values are the ones TagTextResolver writes for the
    /// same alignments.
    /// </summary>
    internal enum TxtDrawFlag : uint
    {
        TXDF_HLEFT = 0,
        TXDF_HCENTER = 256,
        TXDF_HRIGHT = 512,
        TXDF_VTOP = 0,
        TXDF_VCENTER = 4096,
        TXDF_VBOTTM = 8192
    }
}
