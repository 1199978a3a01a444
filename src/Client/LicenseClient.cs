/*
 * Sends each licence operation as a JSON POST to a path named after it, under the licence
 * endpoint's base address, and reads the answer body back as the matching response type. Ping is a
 * GET whose body is returned as plain text. Every request goes through
 * SignatureValidatingHttpProvider, wrapped around the given provider with the given crypto, so an
 * answer reaches the JSON reader only after that check. A non-success status throws from
 * EnsureSuccessStatusCode before the body is read. Only ping passes a timeout and a cancellation
 * token down.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Eltador.License.Dto;
using Eltador.License.Utils;
using Eltador.Network;
using Eltador.WebServices;
using Newtonsoft.Json;

namespace Eltador.License.Client
{
    public class LicenseClient : ILicenseClient
    {
        private readonly IWebServiceEndpoint _endpoint;
        private readonly IHttpProvider _httpProvider;

        public LicenseClient(IWebServiceEndpoints endpoints, IClientHttpCrypto httpCrypto, IHttpProvider httpProvider)
        {
            // The endpoint is resolved once here and kept, so this client keeps the address it had
            // when it was built.
            _endpoint = endpoints.UseLicenseEndpoint();
            _httpProvider = new SignatureValidatingHttpProvider(httpCrypto, httpProvider);
        }

        public Task<GetLicenseDataResponse> GetLicenseDataAsync(GetLicenseDataRequest request)
        {
            return PostAsync<GetLicenseDataResponse>("GetLicenseData", request);
        }

        public Task<StartSessionResponse> StartSessionAsync(StartSessionRequest request)
        {
            return PostAsync<StartSessionResponse>("StartSession", request);
        }

        public Task<ContinueSessionResponse> ContinueSessionAsync(ContinueSessionRequest request)
        {
            return PostAsync<ContinueSessionResponse>("ContinueSession", request);
        }

        public Task<EndSessionResponse> EndSessionAsync(EndSessionRequest request)
        {
            return PostAsync<EndSessionResponse>("EndSession", request);
        }

        public Task<ActivateFixedLicenseResponse> ActivateFixedLicenseAsync(ActivateFixedLicenseRequest request)
        {
            return PostAsync<ActivateFixedLicenseResponse>("ActivateFixedLicense", request);
        }

        public Task<DeactivateFixedLicenseResponse> DeactivateFixedLicenseAsync(DeactivateFixedLicenseRequest request)
        {
            return PostAsync<DeactivateFixedLicenseResponse>("DeactivateFixedLicense", request);
        }

        public Task<ConvertCryptoLicenseKeyResponse> ConvertCryptoLicenseKeyAsync(ConvertCryptoLicenseKeyRequest request)
        {
            return PostAsync<ConvertCryptoLicenseKeyResponse>("ConvertCryptoLicenseKey", request);
        }

        public Task<string> PingAsync(TimeSpan? timeout = default, CancellationToken cancellationToken = default)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, new Uri(_endpoint.BaseAddress, "ping"));
            return SendAsync(request, cancellationToken, timeout);
        }

        private async Task<T> PostAsync<T>(string path, object body)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, new Uri(_endpoint.BaseAddress, path))
            {
                Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json")
            };
            var json = await SendAsync(request).ConfigureAwait(false);
            // Fields missing from the answer keep their defaults, and a body of null gives a null
            // result.
            return JsonConvert.DeserializeObject<T>(json);
        }

        private async Task<string> SendAsync(HttpRequestMessage request,
            CancellationToken cancellationToken = default, TimeSpan? timeout = default)
        {
            // The response is disposed when this method ends, after its body has been read into
            // the string.
            using var response = await _httpProvider.SendAsync(request, cancellationToken, timeout).ConfigureAwait(false);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
        }
    }
}
