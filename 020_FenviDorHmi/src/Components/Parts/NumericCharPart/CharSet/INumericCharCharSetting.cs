/*
 * Character setting for the numeric/char part: total and shown row counts, a character count and
 * an encoding.
 */
using FenviDor.Hmi.Components.Common;

namespace FenviDor.Hmi.Components.Parts.NumericCharPart.CharSet {
    public interface INumericCharCharSetting {

        int TotalRowCount { get; }

        int ShowRowCount { get; }

        int CharCount { get; }

        IEncoding Encoding { get; }
    }
}
