/*
 * Plain set of client descriptors: machine name, user name, the Cad string, version text and a Mac
 * flag.
 */
namespace Eltador.License.Dto
{
    public class LicenseClientMetadata
    {
        public string MachineName { get; set; }
        public string UserName { get; set; }
        public string Cad { get; set; }
        public string EltadorVersion { get; set; }
        public bool IsMac { get; set; }
    }
}
