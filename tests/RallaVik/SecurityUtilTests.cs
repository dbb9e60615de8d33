/*
 * Recomputes SecurityUtil.Encrypt by hand to pin it down. The input is eight zero bytes followed
 * by the password in big-endian UTF-16. That input is hashed with SHA-256, the hash is hashed
 * again 1272 more times, and the final hash is Base64-encoded.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using RallaVik;
using Xunit;

namespace Tests.RallaVik
{
    public class SecurityUtilTests
    {
        [Fact]
        public void HashIsRepeatedSha256OfThePrefixedBigEndianPassword()
        {
            byte[] input = new byte[8].Concat(Encoding.BigEndianUnicode.GetBytes("s3cret")).ToArray();
            using (var sha = SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(input);
                for (int i = 0; i < 1272; i++)
                    hash = sha.ComputeHash(hash);
                Assert.Equal(Convert.ToBase64String(hash), new string(SecurityUtil.Encrypt("s3cret".ToCharArray())));
            }
            // Changing one character of the password changes the output.
            Assert.NotEqual(new string(SecurityUtil.Encrypt("s3cret".ToCharArray())), new string(SecurityUtil.Encrypt("s3cres".ToCharArray())));
        }
    }
}
