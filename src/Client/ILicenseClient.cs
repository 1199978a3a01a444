/*
 * Declares the asynchronous operations of the license service client. Each call takes one request
 * object and resolves to its matching response type. PingAsync is the exception: it returns a
 * string and accepts an optional timeout and cancellation token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Eltador.License.Dto;

namespace Eltador.License.Client
{
    public interface ILicenseClient
    {
        Task<GetLicenseDataResponse> GetLicenseDataAsync(GetLicenseDataRequest request);

        Task<StartSessionResponse> StartSessionAsync(StartSessionRequest request);

        Task<ContinueSessionResponse> ContinueSessionAsync(ContinueSessionRequest request);

        Task<EndSessionResponse> EndSessionAsync(EndSessionRequest request);

        Task<ActivateFixedLicenseResponse> ActivateFixedLicenseAsync(ActivateFixedLicenseRequest request);

        Task<DeactivateFixedLicenseResponse> DeactivateFixedLicenseAsync(DeactivateFixedLicenseRequest request);

        Task<ConvertCryptoLicenseKeyResponse> ConvertCryptoLicenseKeyAsync(ConvertCryptoLicenseKeyRequest request);

        Task<string> PingAsync(TimeSpan? timeout = default, CancellationToken cancellationToken = default);
    }
}
