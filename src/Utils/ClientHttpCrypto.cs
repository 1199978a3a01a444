/*
 * Verifies RSA SHA-256 PKCS#1 signatures over raw bytes, using the public key of the certificate
 * from ICertificateProvider; SignatureValidatingHttpProvider calls it on response bodies.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace Eltador.License.Utils
{
    public class ClientHttpCrypto : IClientHttpCrypto
    {
        private readonly ICertificateProvider _certificateProvider;

        public ClientHttpCrypto(ICertificateProvider certificateProvider)
        {
            _certificateProvider = certificateProvider;
        }

        public bool ValidateSignature(byte[] bytesToValidate, string signature)
        {
            var rsa = CreateValidationKey();

            // Text that is not valid Base64 makes FromBase64String throw a FormatException instead
            // of returning false.
            var signedBytes = Convert.FromBase64String(signature);

            return rsa.VerifyData(bytesToValidate, signedBytes, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        }

        private RSA CreateValidationKey()
        {
            // The certificate is fetched on each call, so a replaced certificate applies to the
            // next check.
            return _certificateProvider.Get().GetRSAPublicKey();
        }
    }
}
