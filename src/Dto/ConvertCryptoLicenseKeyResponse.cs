/*
 * Reply to key conversion: an error code plus the resulting key string.
 */
namespace Eltador.License.Dto
{
    public class ConvertCryptoLicenseKeyResponse
    {
        public LicenseError LicenseError { get; set; }

        public string LicenseKey { get; set; }
    }
}
