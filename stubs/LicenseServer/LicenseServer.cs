// Stand-in for the licence service, which can't be had here. It holds no licences, so it refuses every one
// and never issues a licence key, session key or grace-period token. It signs its answers with a key of its
// own, whose self-signed certificate it hands out in place of the vendor's.
using System;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using Eltador.License.Dto;
using Newtonsoft.Json;

namespace Eltador.License.Stubs
{
    public class LicenseServer : IDisposable
    {
        private readonly HttpListener _listener = new();
        private readonly RSA _key = RSA.Create(2048);

        public LicenseServer(string prefix)
        {
            _listener.Prefixes.Add(prefix);
            Certificate = new CertificateRequest("CN=Licence service stand-in", _key, HashAlgorithmName.SHA256,
                RSASignaturePadding.Pkcs1).CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1));
        }

        public X509Certificate2 Certificate { get; }

        public void Start()
        {
            _listener.Start();
            _ = Task.Run(ServeAsync);
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private async Task ServeAsync()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;

                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception) when (!_listener.IsListening)
                {
                    return;
                }

                _ = Task.Run(() => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var path = context.Request.Url.Segments.Last();
            var refusal = Refusal(path, DateTime.UtcNow);
            var response = context.Response;

            if (refusal == null)
            {
                response.StatusCode = (int) HttpStatusCode.NotFound;
                response.Close();
                return;
            }

            var body = Encoding.UTF8.GetBytes(refusal as string ?? JsonConvert.SerializeObject(refusal));

            if (context.Request.Headers[LicenseRequestConstants.EnableResponseSigningHeaderName] ==
                LicenseRequestConstants.EnableResponseSigningEnabledValue)
            {
                response.Headers[LicenseRequestConstants.SignatureHeaderName] = Convert.ToBase64String(
                    _key.SignData(body, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1));
            }

            response.Close(body, false);
        }

        private static object Refusal(string path, DateTime now)
        {
            var status = new LicenseStatus { Error = LicenseError.InvalidKey };

            return path switch
            {
                "GetLicenseData" => new GetLicenseDataResponse { ServerUtcNow = now, LicenseStatus = status },
                "StartSession" => new StartSessionResponse { ServerUtcNow = now, LicenseStatus = status },
                "ContinueSession" => new ContinueSessionResponse { ServerUtcNow = now, LicenseStatus = status },
                "EndSession" => new EndSessionResponse { ServerUtcNow = now, LicenseStatus = status },
                "ActivateFixedLicense" => new ActivateFixedLicenseResponse { LicenseStatus = status },
                "DeactivateFixedLicense" => new DeactivateFixedLicenseResponse { LicenseStatus = status },
                "ConvertCryptoLicenseKey" => new ConvertCryptoLicenseKeyResponse { LicenseError = LicenseError.InvalidKey },
                "ping" => now.ToString("O"),
                _ => null
            };
        }
    }
}
