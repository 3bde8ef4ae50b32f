/*
 * Builds 64-byte buffers from a cryptographic random generator, then overwrites positions picked
 * by the byte tables with mixes of other random bytes. Every table entry is below 64, so all
 * indexing stays in range.
 */
using System;
using System.Security.Cryptography;

namespace FenviDor.Build.Common.Services
{
    public static class EncryptionService
    {
        private static readonly byte[] Index1 = new byte[]
        {
            33, 25, 17, 38, 41, 50, 56, 21, 44, 59, 31, 29, 20, 62, 53, 60
        };
        private static readonly byte[] Index2 = new byte[]
        {
            19, 35, 51, 47, 23, 18, 48, 57, 39, 55, 27, 22, 46, 37, 30, 42
        };

        private static readonly byte[] PackIndex1 = new byte[]
        {
            18, 3, 53, 22, 44, 28, 36, 51
        };

        private static readonly byte[] PackIndex2 = new byte[]
        {
            42, 59, 31, 24, 5, 60, 11, 17
        };
        private static readonly byte[] PackResult = new byte[]
        {
            7, 49, 33, 56, 25, 13, 8, 20
        };

        internal static byte[] GetEncryptedPassword(byte[] input, Int32 fileSize, UInt32 checkSum)
        {
            // Bytes 0-7 hold fileSize and checkSum in machine byte order, and bytes 8-15 hold the
            // first 8 input bytes. An input shorter than 8 bytes makes ConstrainedCopy throw.
            var temp = new byte[16];
            Array.ConstrainedCopy(BitConverter.GetBytes(fileSize), 0, temp, 0, 4);
            Array.ConstrainedCopy(BitConverter.GetBytes(checkSum), 0, temp, 4, 4);
            Array.ConstrainedCopy(input, 0, temp, 8, 8);

            var pass = new byte[64];
            using (var rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(pass);
            }

            for (int i = 0; i < 16; i++)
            {
                // The products read positions 17 to 62, never the first 16 that the loop writes.
                // The sum wraps mod 256, e.g. 5 + 10*30 = 305 stores 49.
                pass[i] = unchecked((byte)(temp[i] + pass[Index1[i]] * pass[Index2[i]]));
            }
            return pass;
        }


        public static byte[] GetPackPassword()
        {
            var buf = new byte[64];
            using (var rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(buf);
            }
            for (int i = 0; i < 8; i++)
            {
                // Parses as ((a*b)+a)^b, e.g. a=2, b=3 gives 8^3 = 11. No PackResult position is
                // also read, so the loop order does not change the result.
                buf[PackResult[i]] = (byte)(buf[PackIndex1[i]] * buf[PackIndex2[i]] + buf[PackIndex1[i]] ^ buf[PackIndex2[i]]);
            }

            return buf;
        }


    }
}
