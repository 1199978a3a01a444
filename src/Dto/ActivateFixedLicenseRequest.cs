/*
 * Body of the ActivateFixedLicense call; Newtonsoft writes the fingerprint bytes as base64.
 */
namespace Eltador.License.Dto
{
    public class ActivateFixedLicenseRequest
    {
        public string LicenseKey { get; set; }

        public byte[] Fingerprint { get; set; }

        public LicenseClientMetadata Metadata { get; set; }
    }
}
