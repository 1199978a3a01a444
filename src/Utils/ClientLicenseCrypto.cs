/*
 * Validates signed JWT license keys against the RSA public key of the certificate from
 * ICertificateProvider. It then checks an optional device fingerprint and the token's time window,
 * and turns the claims into one of three key-data classes chosen by the type claim. Every public
 * method funnels into the untyped ParseAndValidateLicenseKey, which calls ParseAndValidateJwt and
 * reads claims through GetClaimValueAs only when that returns NoError. Failures during JWT
 * validation become LicenseError codes, but a session-key or unrecognised type claim is raised as
 * an exception. The only state kept is the certificate provider.
 */
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Security.Claims;
using System.Security.Cryptography.X509Certificates;
using Eltador.License.Dto;
using Microsoft.IdentityModel.Tokens;
using Newtonsoft.Json;

namespace Eltador.License.Utils
{
    public class ClientLicenseCrypto : IClientLicenseCrypto
    {
        private readonly ICertificateProvider _certificateProvider;

        public ClientLicenseCrypto(ICertificateProvider certificateProvider)
        {
            _certificateProvider = certificateProvider;
        }

        /// <summary>
        /// Runs the full parse and discards the data; the type switch still runs, so a session or
        /// unknown key throws here too.
        /// </summary>
        public LicenseError ValidateLicenseKey(string licenseKey, byte[] fingerprint)
        {
            return ParseAndValidateLicenseKey(licenseKey, fingerprint, out var _);
        }

        /// <summary>
        /// If the token parses to a different key class than T, the out value is null while the
        /// status can still be NoError, so callers must check both.
        /// </summary>
        public LicenseError ParseAndValidateLicenseKey<T>(string licenseKey, byte[] fingerprint, out T licenseKeyData)
            where T : class, ILicenseKeyData
        {
            var status = ParseAndValidateLicenseKey(licenseKey, fingerprint, out var data);
            licenseKeyData = data as T;
            return status;
        }

        public LicenseError ParseAndValidateLicenseKey(string licenseKey, byte[] fingerprint,
            out ILicenseKeyData licenseKeyData)
        {
            // Only NoError leaves jsonWebToken set; FingerprintError and Expired clear it, so the
            // null check below returns those codes with no data.
            var licenseStatus = ParseAndValidateJwt(licenseKey, fingerprint, out var jsonWebToken);

            if (licenseStatus == LicenseError.InvalidKey || jsonWebToken == null)
            {
                licenseKeyData = null;
                return licenseStatus;
            }

            // The type claim may be a name or a number: "2" or "sessionkey" both give SessionKey
            // through case-insensitive Enum.Parse. A missing or unparsable claim gives Unknown,
            // and a number outside the enum such as "9" parses without error and reaches the
            // default branch.
            var typeInt = GetClaimValueAs(jsonWebToken.Claims, "type", LicenseKeyType.Unknown);

            switch (typeInt)
            {
                case LicenseKeyType.LicenseKey:
                    licenseKeyData = ParseLicenseKeyData(jsonWebToken);
                    break;

                case LicenseKeyType.SessionKey:
                    // These throws sit outside ParseAndValidateJwt's catch, so they reach the
                    // caller instead of becoming InvalidKey.
                    throw new NotSupportedException("Session keys should not be used on the client side");

                case LicenseKeyType.OfflineKey:
                    licenseKeyData = ParseOfflineKeyData(jsonWebToken);
                    break;

                case LicenseKeyType.GracePeriodToken:
                    licenseKeyData = ParseGracePeriodKeyData(jsonWebToken);
                    break;

                default:
                    // Unknown and any undefined numeric type end up here.
                    throw new ArgumentOutOfRangeException();
            }

            return licenseStatus;
        }

        private static LicenseKeyData ParseLicenseKeyData(JwtSecurityToken jsonWebToken)
        {
            // A missing lic claim leaves LicenseId null; no times are read for this key kind.
            return new LicenseKeyData
            {
                LicenseId = GetClaimValueAs<string>(jsonWebToken.Claims, "lic"),
            };
        }

        private static OfflineKeyData ParseOfflineKeyData(JwtSecurityToken jsonWebToken)
        {
            // IssuedAt and ValidTo come from iat and exp and are DateTime.MinValue when absent.
            // Each metadata claim is deserialized as a key/value pair; one whose deserialization
            // throws becomes a default pair with null key and value and is kept, not dropped.
            return new OfflineKeyData
            {
                IssuedAt = jsonWebToken.IssuedAt,
                Expires = jsonWebToken.ValidTo,
                LicenseId = GetClaimValueAs<string>(jsonWebToken.Claims, "lic"),
                Metadata = jsonWebToken.Claims
                    .Where(c => c.Type == "metadata")
                    .Select(c => ParseJsonClaimValueAs<KeyValuePair<string, string>>(c, default))
                    .ToList()
            };
        }

        private static GracePeriodKeyData ParseGracePeriodKeyData(JwtSecurityToken jsonWebToken)
        {
            // Same id and time fields as the offline key, without metadata.
            return new GracePeriodKeyData
            {
                IssuedAt = jsonWebToken.IssuedAt,
                Expires = jsonWebToken.ValidTo,
                LicenseId = GetClaimValueAs<string>(jsonWebToken.Claims, "lic"),
            };
        }

        private LicenseError ParseAndValidateJwt(string licenseKey, byte[] fingerprint,
            out JwtSecurityToken jsonWebToken)
        {
            // Cleared first, so every exit, including the catch, leaves null unless all checks
            // pass.
            jsonWebToken = null;

            try
            {
                var handler = new JwtSecurityTokenHandler();

                // The handler checks only the signature. Issuer, audience and lifetime checks are
                // off, so timing is judged by ValidateLifetime below and reported as Expired,
                // rather than thrown into the catch as InvalidKey.
                var validationParameters = new TokenValidationParameters
                {
                    ClockSkew = TimeSpan.Zero,
                    ValidateLifetime = false,
                    ValidateIssuer = false,
                    ValidateAudience = false,
                    IssuerSigningKey = CreateValidationKey()
                };

                // Throws on a malformed token or a signature that does not match the certificate
                // key; the catch maps that, and any other exception in this block, to InvalidKey.
                _ = handler.ValidateToken(licenseKey, validationParameters, out var validatedToken);
                jsonWebToken = (JwtSecurityToken) validatedToken;

                // The fingerprint is checked before the lifetime, so a token that is both expired
                // and bound to another device reports FingerprintError.
                var fingerprintResult = ValidateFingerprint(fingerprint, jsonWebToken);

                if (fingerprintResult != LicenseError.NoError)
                {
                    jsonWebToken = null;
                    return fingerprintResult;
                }

                var lifetimeResult = ValidateLifetime(jsonWebToken);

                if (lifetimeResult != LicenseError.NoError)
                {
                    jsonWebToken = null;
                    return lifetimeResult;
                }

                return LicenseError.NoError;
            }
            catch
            {
                return LicenseError.InvalidKey;
            }
        }

        private static LicenseError ValidateFingerprint(byte[] fingerprint, JwtSecurityToken jsonWebToken)
        {
            // A token without a fingerprint claim is unbound: any device passes, even one with a
            // null fingerprint.
            var expectedFingerprint = GetClaimValueAs<string>(jsonWebToken.Claims, "fingerprint");

            if (expectedFingerprint == null)
            {
                return LicenseError.NoError;
            }

            // The claim must equal the Base64 of the supplied bytes exactly, case included; for
            // example, bytes 01 02 03 must match the claim "AQID".
            if (fingerprint == null || expectedFingerprint != Convert.ToBase64String(fingerprint))
            {
                return LicenseError.FingerprintError;
            }

            return LicenseError.NoError;
        }

        private static LicenseError ValidateLifetime(JwtSecurityToken jsonWebToken)
        {
            var now = DateTime.UtcNow;

            var validFrom = jsonWebToken.ValidFrom;

            // MinValue means the nbf claim is absent and no start bound applies; a start time
            // still in the future is reported as Expired as well.
            if (validFrom != DateTime.MinValue && validFrom > now)
            {
                return LicenseError.Expired;
            }

            var validTo = jsonWebToken.ValidTo;

            // Same rule for exp: absent means no end. An exp one second before now returns
            // Expired, while an exp equal to now still passes because the test is strictly
            // less-than.
            return validTo != DateTime.MinValue && validTo < now
                ? LicenseError.Expired
                : LicenseError.NoError;
        }

        private static T GetClaimValueAs<T>(IEnumerable<Claim> claims, string name, T defaultValue = default)
        {
            // Only the first claim with this name counts; later duplicates are ignored.
            var claim = claims.FirstOrDefault(c => c.Type == name);

            if (claim == null)
            {
                return defaultValue;
            }

            // Claims whose value type starts with JSON go through Json.NET; all others are
            // converted from their string text.
            return claim.ValueType.StartsWith("JSON")
                ? ParseJsonClaimValueAs(claim, defaultValue)
                : ParseClaimValueAs(claim, defaultValue);
        }

        private static T ParseClaimValueAs<T>(Claim claim, T defaultValue)
        {
            try
            {
                var type = typeof(T);

                // Enums parse by name or number, ignoring case; other types use
                // Convert.ChangeType, so a string T returns the text unchanged.
                return type.IsEnum
                    ? (T) Enum.Parse(type, claim.Value, true)
                    : (T) Convert.ChangeType(claim.Value, typeof(T));
            }
            catch
            {
                return defaultValue;
            }
        }

        private static T ParseJsonClaimValueAs<T>(Claim claim, T defaultValue)
        {
            try
            {
                // Only a thrown exception falls back to defaultValue.
                return JsonConvert.DeserializeObject<T>(claim.Value);
            }
            catch
            {
                return defaultValue;
            }
        }

        private RsaSecurityKey CreateValidationKey()
        {
            // Fetched on every validation, so a replaced certificate takes effect on the next
            // call.
            var rsaPublicKey = _certificateProvider.Get().GetRSAPublicKey();
            return new RsaSecurityKey(rsaPublicKey);
        }
    }
}
