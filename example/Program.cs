// Checks a licence key, then makes every call of the licence service.
// Usage: Example <service address> <service certificate, PEM> <licence key>
using System;
using System.Security.Cryptography;
using System.Text;
using Eltador.Endpoints;
using Eltador.License;
using Eltador.License.Client;
using Eltador.License.Dto;
using Eltador.License.Example;
using Eltador.License.Utils;
using Eltador.Network;
using Eltador.WebServices;

// Set before the client below is built, because LicenseClient resolves its endpoint once, in its
// constructor.
LicenseWebServiceOptions.Endpoint.Local = args[0];
var certificateProvider = new FileCertificateProvider(args[1]);
var licenseKey = args[2];
// SHA-256 of the UTF-8 machine name gives a 32-byte fingerprint that is the same on every run on
// this machine. The key check and both fixed-licence calls get this same value.
var fingerprint = SHA256.HashData(Encoding.UTF8.GetBytes(Environment.MachineName));
var metadata = new LicenseClientMetadata
{
    MachineName = Environment.MachineName,
    UserName = Environment.UserName,
    IsMac = OperatingSystem.IsMacOS()
};

// The check's result is only printed; the service calls below run whatever it returns.
Console.WriteLine($"ValidateLicenseKey: {new ClientLicenseCrypto(certificateProvider).ValidateLicenseKey(licenseKey, fingerprint)}");

ILicenseClient client = new LicenseClient(new WebServiceEndpoints(EndpointType.Local),
    new ClientHttpCrypto(certificateProvider), new HttpProvider());

// The calls run one after another. A non-success HTTP status or a rejected answer signature throws
// and ends the run, so the later calls are skipped.
var licenseData = await client.GetLicenseDataAsync(new GetLicenseDataRequest { LicenseKey = licenseKey });
Console.WriteLine($"GetLicenseData: {licenseData.LicenseStatus.Error}");

var session = await client.StartSessionAsync(new StartSessionRequest { LicenseKey = licenseKey, Metadata = metadata });
Console.WriteLine($"StartSession: {session.LicenseStatus.Error}");

// Both session calls reuse the key StartSession returned, which can be null.
var continued = await client.ContinueSessionAsync(new ContinueSessionRequest { SessionKey = session.SessionKey });
Console.WriteLine($"ContinueSession: {continued.LicenseStatus.Error}");

var ended = await client.EndSessionAsync(new EndSessionRequest { SessionKey = session.SessionKey });
Console.WriteLine($"EndSession: {ended.LicenseStatus.Error}");

var activated = await client.ActivateFixedLicenseAsync(new ActivateFixedLicenseRequest
{
    LicenseKey = licenseKey,
    Fingerprint = fingerprint,
    Metadata = metadata
});
Console.WriteLine($"ActivateFixedLicense: {activated.LicenseStatus.Error}");

var deactivated = await client.DeactivateFixedLicenseAsync(new DeactivateFixedLicenseRequest
{
    LicenseKey = licenseKey,
    Fingerprint = fingerprint
});
Console.WriteLine($"DeactivateFixedLicense: {deactivated.LicenseStatus.Error}");

var converted = await client.ConvertCryptoLicenseKeyAsync(new ConvertCryptoLicenseKeyRequest { LicenseKey = licenseKey });
// This response carries its error directly, not inside a LicenseStatus.
Console.WriteLine($"ConvertCryptoLicenseKey: {converted.LicenseError}");

// Only ping is given a timeout; the other calls have none of their own.
Console.WriteLine($"Ping: {await client.PingAsync(TimeSpan.FromSeconds(10))}");
