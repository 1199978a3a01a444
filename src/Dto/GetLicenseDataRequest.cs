/*
 * Body of the GetLicenseData call, sent as JSON with only the licence key.
 */
namespace Eltador.License.Dto
{
    public class GetLicenseDataRequest
    {
        public string LicenseKey { get; set; }
    }
}
