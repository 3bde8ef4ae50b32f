using cjq4W6RlnELryOOixY;
using F85Pu5fCg0GuBiqdj7i;
using FenviDor.Build.Common;
using J4DgY2fLiN6U8J6ipA8;
using System;
using System.IO;
using System.Security.Cryptography;

namespace Serialization.Password
{
    internal class PasswordSection : RecordBase
    {
        private string passwordStr;
        private byte[] passwordBytes;

        /// <summary>
        /// Null becomes empty, and the bytes are regenerated whenever the password is set.
        /// </summary>
        public string Password { get => passwordStr; set { passwordStr = value ?? string.Empty; passwordBytes = passwordStr.GetAsciiBytes(64); } }

        public static PasswordSection CreateWithRandomSalt()
        {
            var ret = new PasswordSection();
            using (var random = new RNGCryptoServiceProvider())
            {
                // Fills passwordBytes in place; this assumes the constructor already allocated the
                // array.
                random.GetBytes(ret.passwordBytes);
            }
            return ret;
        }

        public override void Serialize(BinaryWriter writer, SerializationContext context)
        {
            base.Serialize(writer, context);
            var stream = writer.BaseStream;
            var passwordPosition = stream.Position;
            // Writes the raw bytes now to reserve their space; the context event later overwrites
            // them in place with the packed form.
            writer.Write(passwordBytes);
            context.Serilizing += (sender, e) =>
            {
                // Seeks back to the saved offset, so the packed bytes must match the raw length to
                // avoid overwriting following data.
                writer.BaseStream.Position = passwordPosition;
                writer.Write(PackKeyProvider.Pack(passwordBytes, Convert.ToInt32(context.GetLength()), context.GetFlags()));
            };
        }
    }
}
