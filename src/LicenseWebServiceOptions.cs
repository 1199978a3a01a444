/*
 * Holds static, process-wide client options and a set of base addresses for the license service,
 * one each for production, sandbox and local use. Every caller shares the same ApiClientOptions
 * instance.
 */
using Eltador.Endpoints;
using Eltador.WebServices;

namespace Eltador.License
{
    public static class LicenseWebServiceOptions
    {
        public static ApiClientOptions ApiClientOptions { get; } = new();

        public static EndpointDependant<string> Endpoint { get; } = new()
        {
            Production = "https://api2.licensing-vendor.example/lic/",
            Sandbox = "https://api2-sbx.licensing-vendor.example/lic/",
            Local = "https://localhost:44355/"
        };

        /// <summary>
        /// Extension on IWebServiceEndpoints that hands the whole address set to CreateEndpoint,
        /// which picks among the three.
        /// </summary>
        public static IWebServiceEndpoint UseLicenseEndpoint(this IWebServiceEndpoints endpoints)
        {
            return endpoints.CreateEndpoint(Endpoint);
        }
    }
}
