/*
 * Wraps another IHttpProvider so that successful license-service replies must carry a valid body
 * signature. Each request asks the server to sign. A 2xx reply whose signature header is missing,
 * or whose signature fails IClientHttpCrypto, raises InvalidDataException.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Eltador.License.Dto;
using Eltador.Network;

namespace Eltador.License.Utils
{
    public class SignatureValidatingHttpProvider : IHttpProvider
    {
        private readonly IClientHttpCrypto _httpCrypto;
        private readonly IHttpProvider _httpProvider;

        public SignatureValidatingHttpProvider(IClientHttpCrypto httpCrypto, IHttpProvider httpProvider)
        {
            _httpCrypto = httpCrypto;
            _httpProvider = httpProvider;
        }

        public async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request,
            CancellationToken cancellationToken = default, TimeSpan? timeout = default)
        {
            // The header is added to the caller's own request object before it is forwarded.
            request.Headers.Add(LicenseRequestConstants.EnableResponseSigningHeaderName,
                LicenseRequestConstants.EnableResponseSigningEnabledValue);
            var response = await _httpProvider.SendAsync(request, cancellationToken, timeout).ConfigureAwait(false);

            // Error replies are returned as they are, without a signature check.
            if (!response.IsSuccessStatusCode)
            {
                return response;
            }

            var validateSignature = false;

            if (response.Headers.TryGetValues(LicenseRequestConstants.SignatureHeaderName, out var signatureHeader))
            {
                // SingleOrDefault throws if the header holds more than one value.
                var signature = signatureHeader.SingleOrDefault();
                // Buffering lets the body be read here and read again by whoever receives the
                // response.
                await response.Content.LoadIntoBufferAsync().ConfigureAwait(false);
                var byteArray = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                validateSignature = _httpCrypto.ValidateSignature(byteArray, signature);
            }

            // Still false when the header is missing, so unsigned 2xx replies are rejected just
            // like bad signatures.
            if (!validateSignature)
            {
                throw new InvalidDataException("Signature could not be verified");
            }

            return response;
        }
    }
}
