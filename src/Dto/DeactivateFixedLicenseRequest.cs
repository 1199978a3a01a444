/*
 * Body of the DeactivateFixedLicense call; Newtonsoft writes the fingerprint bytes as base64.
 */
namespace Eltador.License.Dto
{
    public class DeactivateFixedLicenseRequest
    {
        public string LicenseKey { get; set; }

        public byte[] Fingerprint { get; set; }
    }
}
