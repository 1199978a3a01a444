/*
 * Supplies the certificate whose RSA public key both crypto classes verify with.
 */
using System.Security.Cryptography.X509Certificates;

namespace Eltador.License.Utils
{
    public interface ICertificateProvider
    {
        X509Certificate2 Get();
    }
}
