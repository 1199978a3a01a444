/*
 * Body of the StartSession call: the licence key plus client metadata, sent as JSON.
 */
namespace Eltador.License.Dto
{
    public class StartSessionRequest
    {
        public string LicenseKey { get; set; }

        public LicenseClientMetadata Metadata { get; set; }
    }
}
