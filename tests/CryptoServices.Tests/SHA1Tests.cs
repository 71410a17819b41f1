using Xunit;

namespace CryptoServices.Tests
{
    public class SHA1Tests
    {
        [Fact]
        public void HashesSaltedTextToKnownAnswer()
        {
            SHA1 sha = new SHA1();
            sha.Salt = new byte[] { 1, 2, 3, 4 };

            // Computed outside the project: Base64 of SHA-1 over the salt, then "password".
            Assert.Equal("rQeuBIDbfynVEMs6q7iwBsk+e2A=", sha.GenerateSHA1Hash("password"));
            // Non-ASCII text is hashed as UTF-8, so "pässword" is not hashed as "p?ssword".
            Assert.Equal("kLXBXiAsX+5/OiCQE0eVGpvVwzY=", sha.GenerateSHA1Hash("pässword"));
        }

        [Fact]
        public void MakesRandomFourByteSalt()
        {
            SHA1 sha = new SHA1();
            byte[] salt = sha.newSalt();

            Assert.Equal(4, salt.Length);
            Assert.NotEqual(salt, sha.newSalt());
        }

        [Fact]
        public void AnswersMissingSalt()
        {
            SHA1 sha = new SHA1();
            Assert.Equal("Missing Salt", sha.GenerateSHA1Hash("password"));

            sha.Salt = new byte[0];
            Assert.Equal("Missing Salt", sha.GenerateSHA1Hash("password"));
        }
    }
}
