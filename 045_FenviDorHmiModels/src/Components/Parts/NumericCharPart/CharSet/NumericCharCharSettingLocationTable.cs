/*
 * Supplies the RowCount location frame, built anew on each read, that character-setting errors are
 * attached to.
 */
using FenviDor.Locating;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart.CharSet;

public static class NumericCharCharSettingLocationTable
{
    [NotNull]
    public static IdentityLocationFrame RowCount => new IdentityLocationFrame(nameof(RowCount));
}
