/*
 * Input to ConvertCryptoLicenseKeyAsync, holding only the key string to convert.
 */
namespace Eltador.License.Dto
{
    public class ConvertCryptoLicenseKeyRequest
    {
        public string LicenseKey { get; set; }
    }
}
