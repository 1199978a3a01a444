using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Eltador.License.Utils;
using Eltador.Network;
using Xunit;

namespace Eltador.License.Tests
{
    public class SignatureValidatingHttpProviderTests : IHttpProvider
    {
        private static readonly byte[] Body = Encoding.UTF8.GetBytes("{\"LicenseKey\":null}");
        private readonly RSA _key = RSA.Create(2048);
        private readonly SignatureValidatingHttpProvider _provider;
        private HttpRequestMessage _request;
        private HttpResponseMessage _response;

        public SignatureValidatingHttpProviderTests()
        {
            _provider = new SignatureValidatingHttpProvider(new ClientHttpCrypto(new TestCertificateProvider(_key)), this);
        }

        [Fact]
        public async Task RequestAsksForSigningAndSignedAnswerComesBack()
        {
            _response = Answer(HttpStatusCode.OK, Body, Sign(Body));

            // The wrapper hands back the inner provider's own response object, and the recorded
            // request shows that it added the signing header.
            Assert.Same(_response, await _provider.SendAsync(new HttpRequestMessage()));
            Assert.Equal("true", _request.Headers.GetValues("X-EnableResponseSigning").Single());
        }

        [Fact]
        public async Task ChangedOrUnsignedAnswerThrows()
        {
            // A signature of Body no longer matches a changed body of {}; the second answer has no
            // signature header at all.
            _response = Answer(HttpStatusCode.OK, Encoding.UTF8.GetBytes("{}"), Sign(Body));
            await Assert.ThrowsAsync<InvalidDataException>(() => _provider.SendAsync(new HttpRequestMessage()));

            _response = Answer(HttpStatusCode.OK, Body, null);
            await Assert.ThrowsAsync<InvalidDataException>(() => _provider.SendAsync(new HttpRequestMessage()));
        }

        [Fact]
        public async Task FailedAnswerComesBackUnchecked()
        {
            _response = Answer(HttpStatusCode.InternalServerError, Body, null);

            // Failed statuses pass through without a signature check; LicenseClient then throws on
            // them from EnsureSuccessStatusCode.
            Assert.Same(_response, await _provider.SendAsync(new HttpRequestMessage()));
        }

        public Task<HttpResponseMessage> SendAsync(HttpRequestMessage request,
            CancellationToken cancellationToken = default, TimeSpan? timeout = default)
        {
            _request = request;
            return Task.FromResult(_response);
        }

        private string Sign(byte[] body)
        {
            return Convert.ToBase64String(_key.SignData(body, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1));
        }

        private static HttpResponseMessage Answer(HttpStatusCode status, byte[] body, string signature)
        {
            var response = new HttpResponseMessage(status) { Content = new ByteArrayContent(body) };

            if (signature != null)
            {
                response.Headers.Add("X-Signature", signature);
            }

            return response;
        }
    }
}
