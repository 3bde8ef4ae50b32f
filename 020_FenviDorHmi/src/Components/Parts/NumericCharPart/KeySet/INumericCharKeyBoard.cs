/*
 * Wraps one keyboard config whose type comes from the recipe namespace.
 */
using FenviDor.Hmi.Components.Parts.Recipe.Normal;

namespace FenviDor.Hmi.Components.Parts.NumericCharPart.KeySet {
    public interface INumericCharKeyBoard {
        IKeyBoradConfig KeyBoradConfig { get; }
    }
}
