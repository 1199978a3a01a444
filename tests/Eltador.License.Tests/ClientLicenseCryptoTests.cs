/*
 * Checks ClientLicenseCrypto against a self-signed certificate on a key made per test. It feeds in
 * text that is no token, a token signed by a stranger key, and a token signed by the right key
 * checked with both the right and the wrong fingerprint. Tokens are RS256 JWTs whose fingerprint
 * claim is the base64 of the bytes 1, 2, 3, which is AQID.
 */
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Cryptography;
using Eltador.License.Dto;
using Eltador.License.Utils;
using Microsoft.IdentityModel.Tokens;
using Xunit;

namespace Eltador.License.Tests
{
    // Every token made here is past its expiry, so the check refuses it on any machine.
    public class ClientLicenseCryptoTests
    {
        private static readonly byte[] Fingerprint = { 1, 2, 3 };
        /// <summary>
        /// xUnit builds a new instance for each test, so each test signs with its own key.
        /// </summary>
        private readonly RSA _key = RSA.Create(2048);
        private readonly ClientLicenseCrypto _crypto;

        public ClientLicenseCryptoTests()
        {
            _crypto = new ClientLicenseCrypto(new TestCertificateProvider(_key));
        }

        [Fact]
        public void TextThatIsNoTokenIsAnInvalidKeyWithNoData()
        {
            var error = _crypto.ParseAndValidateLicenseKey("not a token", Fingerprint, out ILicenseKeyData data);

            Assert.Equal(LicenseError.InvalidKey, error);
            Assert.Null(data);
        }

        [Fact]
        public void TokenSignedByAnotherKeyIsAnInvalidKey()
        {
            // The expected InvalidKey, not Expired, puts the signer check ahead of the expiry.
            Assert.Equal(LicenseError.InvalidKey, _crypto.ValidateLicenseKey(ExpiredToken(RSA.Create(2048)), Fingerprint));
        }

        [Fact]
        public void ExpiredTokenIsExpiredHereAndFailsItsFingerprintOnAnotherMachine()
        {
            var token = ExpiredToken(_key);

            Assert.Equal(LicenseError.Expired, _crypto.ValidateLicenseKey(token, Fingerprint));
            // The same expired token under fingerprint 9 is expected as FingerprintError, so a
            // wrong machine outranks the expiry.
            Assert.Equal(LicenseError.FingerprintError, _crypto.ValidateLicenseKey(token, new byte[] { 9 }));
        }

        private static string ExpiredToken(RSA key)
        {
            var now = DateTime.UtcNow;

            // NotBefore is set an hour before expiry, since the handler rejects a descriptor whose
            // expiry is not after its not-before time.
            return new JwtSecurityTokenHandler().CreateEncodedJwt(new SecurityTokenDescriptor
            {
                Claims = new Dictionary<string, object> { ["fingerprint"] = Convert.ToBase64String(Fingerprint) },
                NotBefore = now.AddHours(-2),
                Expires = now.AddHours(-1),
                SigningCredentials = new SigningCredentials(new RsaSecurityKey(key), SecurityAlgorithms.RsaSha256)
            });
        }
    }
}
