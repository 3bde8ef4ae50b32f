// Torvoto.Crc32, with which 008 hashes picture data and names (new Crc32().ComputeHash(bytes),
// printed as hex) to tell pictures apart; the CRC-32 itself is the Crc32.NET package's.
namespace Torvoto
{
    /// <summary>
    ///     The CRC-32 checksum as a hash algorithm.
    /// </summary>
    public class Crc32 : Force.Crc32.Crc32Algorithm
    {
    }
}
