/*
 * Declares generating a password of a given length, hashing a password, and checking a plain
 * password against a hash.
 */
using System.Security.Cryptography;

namespace Miroro.Common.Core.Infrastructure
{
	public interface IPasswordUtility
	{
		string GeneratePassword(int length);
		string Hash(string password);
		bool IsMatch(string hashedPassword, string password);
	}
}
