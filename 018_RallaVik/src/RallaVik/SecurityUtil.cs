using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;

namespace RallaVik {
    public class SecurityUtil {

        /// <summary>
        /// Changing this count changes every hash it produces, so stored hashes would no longer
        /// match.
        /// </summary>
        private const int IterationCount = 1272;
        /// <summary>
        /// Computes an irreversible hash of a password usable for storing at rest or in transmission.
        /// </summary>
        /// <param name="password">The password</param>
        /// <returns>the password hash</returns>
        public static char[] Encrypt(char[] password) 
        {
                // One SHA-256 pass over the encoded password is followed by IterationCount more
                // passes over the digest, 1273 in total. The result is the Base64 of the 32-byte
                // digest, always 44 chars.
                HashAlgorithm hashAlgorithm = SHA256.Create();
                byte[] passwordBytes = ToByteArray(password);
                byte[] hashContent = hashAlgorithm.ComputeHash(passwordBytes);
                // The plaintext bytes are cleared once they are no longer needed. The caller's
                // char array is left untouched.
                Array.Clear(passwordBytes, 0, passwordBytes.Length);

                for(int count = 0; count < IterationCount; count++) {
                    hashContent = hashAlgorithm.ComputeHash(hashContent);
                }

                return Convert.ToBase64String(hashContent).ToCharArray();
        }

        /// <summary>
        /// utf-16 char to byte conversion
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        private static byte[] ToByteArray(char[] c)
        {
            // These eight fixed bytes are part of the hashed input. Changing them changes every
            // hash.
            byte[] magicBOMBytes = new byte[8] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
            byte[] bytes = new byte[c.Length * 2 + magicBOMBytes.Length];

            magicBOMBytes.CopyTo(bytes, 0);

            int index = magicBOMBytes.Length;
            for (int i = 0; i < c.Length; i++) {
                // Each char is written big-endian, high byte first. For example 'A' (0x0041)
                // becomes 00 41.
                bytes[index++] = (byte)((c[i] & 0xFF00) >> 8);
                bytes[index++] = (byte)(c[i] & 0xFF);
            }

            return bytes;
        }

    }
}
