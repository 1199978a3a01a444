/*
 * Validates a license key against a device fingerprint and returns a LicenseError; two overloads
 * also return the parsed key data, either untyped or cast to a requested type.
 */
using Eltador.License.Dto;

namespace Eltador.License.Utils
{
    public interface IClientLicenseCrypto
    {
        LicenseError ValidateLicenseKey(string licenseKey, byte[] fingerprint);

        LicenseError ParseAndValidateLicenseKey<T>(string licenseKey, byte[] fingerprint, out T licenseKeyData)
            where T : class, ILicenseKeyData;

        LicenseError ParseAndValidateLicenseKey(string licenseKey, byte[] fingerprint,
            out ILicenseKeyData licenseKeyData);
    }
}
