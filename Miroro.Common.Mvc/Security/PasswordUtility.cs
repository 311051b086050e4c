/*
 * Generates random passwords and hashes or verifies them through the System.Web.Helpers Crypto
 * helpers. Generated passwords always end with two digits.
 */
using System;
using System.Security.Cryptography;
using System.Web.Helpers;
using System.Web.Security;
using Miroro.Common.Core.Infrastructure;

namespace Miroro.Common.Mvc.Security
{
    public class PasswordUtility : InfrastructureService, IPasswordUtility
    {
        public string GeneratePassword(int length)
        {
            // The minimum of 6 keeps length - 2 positive and length / 3 at least 2.
            if (length < 6) throw new Exception("Password length must not be less than 6 characters.");

            string password;
            // Example: length 9 gives 7 characters with at least 3 non-alphanumeric, plus 2
            // digits, for 9 in total.
            do password = Membership.GeneratePassword(length - 2, length / 3);
            while (password.Contains("<") || password.Contains("&#")); // as .NET's does (Mono's may return what request validation refuses)
            return password + NextDigit() + NextDigit();
        }

        public string Hash(string password)
        {
            return Crypto.HashPassword(password);
        }

        public bool IsMatch(string hashedPassword, string password)
        {
            return Crypto.VerifyHashedPassword(hashedPassword, password);
        }

        private static int NextDigit()
        {
            using (var rng = RandomNumberGenerator.Create())
            {
                var buffer = new byte[1];
                // Bytes 250 to 255 are discarded so that the 250 remaining values split evenly
                // over the ten digits, 25 each, and % 10 stays unbiased.
                do rng.GetBytes(buffer); while (buffer[0] >= 250);
                return buffer[0] % 10;
            }
        }
    }
}
