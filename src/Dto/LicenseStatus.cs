/*
 * Error and feature set, carried as LicenseStatus by every response except
 * ConvertCryptoLicenseKey's.
 */
namespace Eltador.License.Dto
{
    public class LicenseStatus
    {
        public LicenseError Error { get; set; }

        public LicenseFeatureSet FeatureSet { get; set; }
    }
}
