using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Eltador.License.Utils;

namespace Eltador.License.Tests
{
    public class TestCertificateProvider : ICertificateProvider
    {
        private readonly X509Certificate2 _certificate;

        public TestCertificateProvider(X509Certificate2 certificate)
        {
            _certificate = certificate;
        }

        /// <summary>
        /// Self-signed for the key, valid from a day ago to a day ahead, so any clock within a day
        /// of this one accepts it.
        /// </summary>
        public TestCertificateProvider(RSA key)
            : this(new CertificateRequest("CN=Test", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)
                .CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(1)))
        {
        }

        /// <summary>
        /// Returns the same instance on every call.
        /// </summary>
        public X509Certificate2 Get()
        {
            return _certificate;
        }
    }
}
