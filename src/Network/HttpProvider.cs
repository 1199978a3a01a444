/*
 * Sends requests through one HttpClient kept for the provider's life, cancelling on the caller's
 * token or on an optional timeout.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Eltador.Network
{
    public class HttpProvider : IHttpProvider
    {
        private readonly HttpClient _httpClient = new();

        public async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request,
            CancellationToken cancellationToken = default, TimeSpan? timeout = default)
        {
            // The linked source cancels when either the caller's token or the timer fires.
            // HttpClient's own 100-second default timeout still applies, so a longer timeout still
            // ends at 100 seconds.
            using var cancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);

            if (timeout.HasValue)
            {
                cancellationTokenSource.CancelAfter(timeout.Value);
            }

            return await _httpClient.SendAsync(request, cancellationTokenSource.Token).ConfigureAwait(false);
        }
    }
}
