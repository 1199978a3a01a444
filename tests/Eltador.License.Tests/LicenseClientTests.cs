using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Eltador.Endpoints;
using Eltador.License.Client;
using Eltador.License.Dto;
using Eltador.License.Stubs;
using Eltador.License.Utils;
using Eltador.Network;
using Eltador.WebServices;
using Xunit;

namespace Eltador.License.Tests
{
    // The client joined as the example joins it, against the stand-in licence service, which refuses every licence.
    public class LicenseClientTests : IDisposable
    {
        private readonly LicenseServer _server;
        private readonly ILicenseClient _client;

        public LicenseClientTests()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // The trailing slash is needed for an HttpListener prefix and also makes paths such as
            // ping resolve under the port's root. This static is rewritten by each test's
            // constructor, and each client takes it when it is built.
            LicenseWebServiceOptions.Endpoint.Local = $"http://127.0.0.1:{((IPEndPoint) listener.LocalEndpoint).Port}/";
            listener.Stop();

            _server = new LicenseServer(LicenseWebServiceOptions.Endpoint.Local);
            _server.Start();
            _client = CreateClient(_server.Certificate);
        }

        [Fact]
        public void EndpointIsTheAddressOfTheEnvironment()
        {
            var endpoint = LicenseWebServiceOptions.Endpoint;

            // new Uri throws on a null or relative string, so these checks also require both
            // addresses to be set and absolute.
            Assert.Equal(new Uri(endpoint.Production), new WebServiceEndpoints(EndpointType.Production).UseLicenseEndpoint().BaseAddress);
            Assert.Equal(new Uri(endpoint.Sandbox), new WebServiceEndpoints(EndpointType.Sandbox).UseLicenseEndpoint().BaseAddress);
        }

        [Fact]
        public async Task GetLicenseDataIsRefused()
        {
            var response = await _client.GetLicenseDataAsync(new GetLicenseDataRequest { LicenseKey = "key" });

            Assert.Equal(LicenseError.InvalidKey, response.LicenseStatus.Error);
        }

        [Fact]
        public async Task StartSessionIsRefusedWithNoSessionKey()
        {
            var response = await _client.StartSessionAsync(new StartSessionRequest { LicenseKey = "key" });

            Assert.Equal(LicenseError.InvalidKey, response.LicenseStatus.Error);
            // Refusals carry no session key, so this field deserializes to null.
            Assert.Null(response.SessionKey);
        }

        [Fact]
        public async Task ContinueSessionIsRefused()
        {
            var response = await _client.ContinueSessionAsync(new ContinueSessionRequest { SessionKey = "session" });

            Assert.Equal(LicenseError.InvalidKey, response.LicenseStatus.Error);
        }

        [Fact]
        public async Task EndSessionIsRefused()
        {
            var response = await _client.EndSessionAsync(new EndSessionRequest { SessionKey = "session" });

            Assert.Equal(LicenseError.InvalidKey, response.LicenseStatus.Error);
        }

        [Fact]
        public async Task ActivateFixedLicenseIsRefused()
        {
            var response = await _client.ActivateFixedLicenseAsync(new ActivateFixedLicenseRequest
            {
                LicenseKey = "key",
                Fingerprint = new byte[] { 1, 2, 3 }
            });

            Assert.Equal(LicenseError.InvalidKey, response.LicenseStatus.Error);
        }

        [Fact]
        public async Task DeactivateFixedLicenseIsRefused()
        {
            var response = await _client.DeactivateFixedLicenseAsync(new DeactivateFixedLicenseRequest
            {
                LicenseKey = "key",
                Fingerprint = new byte[] { 1, 2, 3 }
            });

            Assert.Equal(LicenseError.InvalidKey, response.LicenseStatus.Error);
        }

        [Fact]
        public async Task ConvertCryptoLicenseKeyIsRefusedWithNoKey()
        {
            var response = await _client.ConvertCryptoLicenseKeyAsync(new ConvertCryptoLicenseKeyRequest { LicenseKey = "key" });

            Assert.Equal(LicenseError.InvalidKey, response.LicenseError);
            Assert.Null(response.LicenseKey);
        }

        [Fact]
        public async Task PingAnswersTheServiceTime()
        {
            var time = DateTime.Parse(await _client.PingAsync(TimeSpan.FromSeconds(10)), CultureInfo.InvariantCulture,
                DateTimeStyles.RoundtripKind);

            // The service clock is read before the client's UtcNow on the same machine, so the
            // answer falls within the past minute.
            Assert.InRange(time, DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow);
        }

        [Fact]
        public async Task AnswerNotSignedForTheCertificateThrows()
        {
            var client = CreateClient(new TestCertificateProvider(RSA.Create(2048)).Get());

            await Assert.ThrowsAsync<InvalidDataException>(() => client.PingAsync());
        }

        public void Dispose()
        {
            _server.Dispose();
        }

        private static ILicenseClient CreateClient(X509Certificate2 certificate)
        {
            // Built as in the example, but with the certificate handed in directly.
            return new LicenseClient(new WebServiceEndpoints(EndpointType.Local),
                new ClientHttpCrypto(new TestCertificateProvider(certificate)), new HttpProvider());
        }
    }
}
