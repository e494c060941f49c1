/*
 * Hashes text in the given encoding with SHA-1 and returns the digest as 40 lowercase hex
 * characters without dashes, the form GetUser compares with stored passwords.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace SanDoCarWebInterface.Controller
{
    public static class Sha1
    {
        public static string CalculateSHA1(string text, Encoding enc)
        {
            byte[] buffer = enc.GetBytes(text);
            SHA1CryptoServiceProvider cryptoTransformSHA1 = new SHA1CryptoServiceProvider();
            return BitConverter.ToString(cryptoTransformSHA1.ComputeHash(buffer)).Replace("-", "").ToLower();
        }
    }
}
