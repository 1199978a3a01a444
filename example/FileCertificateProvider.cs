using System.Security.Cryptography.X509Certificates;
using Eltador.License.Utils;

namespace Eltador.License.Example
{
    // The caller's part: in the product, this hands in the vendor's certificate.
    public class FileCertificateProvider : ICertificateProvider
    {
        private readonly string _path;

        public FileCertificateProvider(string path)
        {
            _path = path;
        }

        /// <summary>
        /// Reads the file anew on each call; a missing or unreadable path throws here, not in the
        /// constructor.
        /// </summary>
        public X509Certificate2 Get()
        {
            return X509CertificateLoader.LoadCertificateFromFile(_path);
        }
    }
}
