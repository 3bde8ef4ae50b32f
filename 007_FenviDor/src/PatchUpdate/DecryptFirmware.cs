// Stand-in for the decryption of a firmware file's version trailer (its last 128 bytes), which FirmwareHelper.GetVersion
// reads: the trailer's cipher, key and layout are not in these sources, so no trailer decrypts to a version here and
// GetVersion skips every firmware file, as it does for a trailer that does not decrypt.
using System;

namespace FenviDor.PatchUpdate
{
    internal sealed class DecryptFirmware
    {
        public static readonly DecryptFirmware Instance = new DecryptFirmware();

        public ExeVersion DesDecrypt(byte[] trailer)
        {
            return null;
        }
    }

    /// <summary>The version a firmware file's trailer holds.</summary>
    internal sealed class ExeVersion
    {
        public Version Version { get; set; }
    }
}
