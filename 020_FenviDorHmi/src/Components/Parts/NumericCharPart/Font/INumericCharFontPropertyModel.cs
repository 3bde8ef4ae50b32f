/*
 * Font settings: a monospace flag and a font model marked NotNull.
 */
using Torvoto.Annotations;

namespace FenviDor.Hmi.Components.Parts.NumericCharPart.Font {
    public interface INumericCharFontPropertyModel {
        bool IsMonospaced { get; }
        [NotNull]
        IFontModel NumericCharFont { get; }
    }
}
