/*
 * Sends one HTTP request with optional cancellation and timeout. HttpProvider, the
 * signature-checking wrapper's test class and LicenseClient's wrapper all sit behind it.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Eltador.Network
{
    public interface IHttpProvider
    {
        Task<HttpResponseMessage> SendAsync(HttpRequestMessage request,
            CancellationToken cancellationToken = default, TimeSpan? timeout = default);
    }
}
