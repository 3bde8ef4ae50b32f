/*
 * Names the three location frames under a numeric/char part's font settings; each read builds a
 * new frame named after its property.
 */
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart.FontSet;

public class NumericCharFontLocationTable
{
    public static IdentityLocationFrame GraphicalFont => new IdentityLocationFrame(nameof(GraphicalFont));
    public static IdentityLocationFrame Monospaced => new IdentityLocationFrame(nameof(Monospaced));
    public static IdentityLocationFrame FontStyle => new IdentityLocationFrame(nameof(FontStyle));
}
