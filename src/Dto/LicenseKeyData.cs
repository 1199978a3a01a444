/*
 * Parsed license key, carrying only the license id taken from the lic claim.
 */
namespace Eltador.License.Dto
{
    public class LicenseKeyData : ILicenseKeyData
    {
        public LicenseKeyType Type => LicenseKeyType.LicenseKey;

        public string LicenseId { get; set; }
    }
}
