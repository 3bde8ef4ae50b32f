/*
 * Provides the single KeyBoard location frame, rebuilt on each read, for keyboard errors.
 */
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart.KeyBoardSet;

public class NumericCharKeyBoardLocationTable
{
    public static IdentityLocationFrame KeyBoard => new IdentityLocationFrame(nameof(KeyBoard));
}
